using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// 游戏封面界面类
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public UISlider progressBar;// 进度条
    private AsyncOperation async;// 场景管理器
    private int toProgress;// 进度题
    private int displayProgress;// 显示进度
    private int tempProgress;// 保存进度

    //进游戏Awake前
    private void Start()
    {

        progressBar.sliderValue = 0;

        //开始协程
        StartCoroutine(loadScene());
    }

    /*
     * 场景加载
     */
    IEnumerator loadScene()
    {
        yield return new WaitForSeconds(0.1f);

        async = SceneManager.LoadSceneAsync("game");// 异步加载场景
        // Activation is held back from the start, so the scene opens only once the bar is full.
        async.allowSceneActivation = false;

        // The first stretch of the bar is throttled to about 0.08 s per percent, so the bar fills
        // slowly to 60% even when loading is quick.
        while (async.progress < 0.6f && displayProgress < 60)
        {
            //显示加载进度大于60
            displayProgress++;
            //进度条增加
            progressBar.sliderValue = displayProgress / 100.0f;
            yield return new WaitForSeconds(0.08f);
        }

        // Unity's async progress stops at 0.9 until activation, so these loops wait for the load
        // and keep the display from ever going backward.
        while (async.progress < 0.9f)//加载游戏中  状态量
        {
            //游戏进度*100
            toProgress = (int)(async.progress * 100);
            //每次显示大于上次显示
            while (displayProgress < toProgress)
            {
                displayProgress += 1;

                //显示进度
                progressBar.sliderValue = (displayProgress / 100.0f);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        while (async.progress < 0.9f)
        {
            //游戏进度*100
            toProgress = (int)(async.progress * 100);
            //每次显示大于上次显示
            while (displayProgress < toProgress)
            {
                displayProgress += 1;

                //显示进度
                progressBar.sliderValue = (displayProgress / 100.0f);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        //重要 快速加载条 写死  1-3秒
        toProgress = 100;
        // Runs the display up from about 90 to 100 at one percent per frame before the switch.
        while (displayProgress < toProgress)
        {
            displayProgress += 1;

            //显示进度
            progressBar.sliderValue = (displayProgress / 100.0f);
            yield return new WaitForEndOfFrame();
        }

        async.allowSceneActivation = true;
        yield return async;
    }

}
