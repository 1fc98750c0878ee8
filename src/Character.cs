using UnityEngine;

/// <summary>
/// 车辆类 车辆prefab上的数据
/// </summary>
public class Character : MonoBehaviour
{
    /// <summary>
    /// The id also forms the saved key "Unlock_" + id.
    /// </summary>
    public string id;//车辆id
    public bool IsAdsSell;//看广告解锁
    public Mesh charMesh;//车辆模型
    public Material charMeshShader;//车辆材质
}
