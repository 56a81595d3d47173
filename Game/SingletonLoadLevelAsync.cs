/*
 * Loads a scene asynchronously through one lazily created host object, holding activation back
 * while a smoothed progress value catches up with Unity's raw progress, then letting the scene
 * activate. Callers start a load with LoadLevelAsync and poll the progress properties each frame.
 */
using System.Collections;
using UnityEngine;

public class SingletonLoadLevelAsync : MonoBehaviour
{
    private bool mIsLoading = false;
    private AsyncOperation mAsync = null;
    private float mSmoothFactor = 1.5f;
    private float mSmoothedProgress = 0;
    private bool mIsFirstSmoothProgressEnd = true;

    private static SingletonLoadLevelAsync Instance;

    private static GameObject Container;

    public bool IsLoading
    {
        get { return mIsLoading; }
    }

    public float SmoothFactor
    {
        get { return mSmoothFactor; }
        set { mSmoothFactor = value; }
    }

    public bool IsDone
    {
        get { return mAsync != null && mAsync.isDone; }
    }

    public float RawProgress
    {
        get
        {
            if (mAsync != null)
                return mAsync.progress;
            else
                return 0;
        }
    }

    public float SmoothProgress
    {
        get { return mSmoothedProgress; }
    }

    public float FullRawProgress
    {
        get
        {
            if (mAsync != null)
                return mAsync.progress / 0.9f;
            else
                return 0;
        }
    }

    public float FullSmoothProgress
    {
        // Unity's progress stops at 0.9 while activation is held, so dividing by 0.9 rescales that
        // to 1.
        get { return mSmoothedProgress / 0.9f; }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (mAsync != null)
        {
            // At factor 1.5 and 0.02 s frames the value rises 0.03 per frame and, when raw
            // progress is ahead, reaches 0.9 in 30 frames; clamping keeps it from passing raw
            // progress.
            mSmoothedProgress += mSmoothFactor * Time.deltaTime;
            if (mSmoothedProgress > mAsync.progress)
            {
                mSmoothedProgress = mAsync.progress;
            }
        }

        if (Mathf.Approximately(mSmoothedProgress, 0.9f))
        {
            // The first frame at 0.9 only clears this flag, so one frame at full progress passes
            // before activation is allowed.
            if (mIsFirstSmoothProgressEnd)
            {
                mIsFirstSmoothProgressEnd = false;
            }
            else
            {
                mAsync.allowSceneActivation = true;
            }
        }
    }

    public static SingletonLoadLevelAsync GetInstance()
    {
        if (Instance == null)
        {
            Container = new GameObject("SingletonLoadLevelAsync");
            Instance = Container.AddComponent(typeof(SingletonLoadLevelAsync)) as SingletonLoadLevelAsync;
        }

        return Instance;
    }

    public bool LoadLevelAsync(int index)
    {
        // The flag is not cleared here, so a second load on this instance returns false.
        if (mIsLoading)
            return false;

        mIsLoading = true;
        StartCoroutine(loadLevelAsync(index));

        return true;
    }

    public bool LoadLevelAsync(string levelName)
    {
        if (mIsLoading)
            return false;

        mIsLoading = true;
        StartCoroutine(loadLevelAsync(levelName));

        return true;
    }

    private IEnumerator loadLevelAsync(int index)
    {
        mAsync = Application.LoadLevelAsync(index);
        // Held back here so that Update decides when the scene switches.
        mAsync.allowSceneActivation = false;
        yield return mAsync;
    }

    private IEnumerator loadLevelAsync(string levelName)
    {
        mAsync = Application.LoadLevelAsync(levelName);
        mAsync.allowSceneActivation = false;
        yield return mAsync;
    }
}
