// Stand-in for NGUI: the label, slider and scale tween widgets the panels set. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UISlider : MonoBehaviour
{
    public float value;

    // The older name of value
    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }
}

public class TweenScale : MonoBehaviour
{
    // The tween plays no animation here
    public void ResetToBeginning()
    {
    }
}
