/*
 * A persistent singleton that loads scenes. LoadLevel fills in the bundle from the registered map
 * when none is given, then starts a coroutine. The coroutine records the scene being left,
 * switches to the Loading or ArcticTransition scene and keeps that scene's loading UI and
 * transition controller alive. It then loads the target asynchronously while reporting progress.
 * At the end it signals the outro, destroys the loading UI, unloads unused assets and forces
 * garbage collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SceneManager : IndestructibleSingletonBehaviour<SceneManager>
{
    private string[] m_dependencies = new string[0];
    private Dictionary<string, string> m_sceneBundles = new Dictionary<string, string>();

    /// <summary>
    /// With the scene weighted 1.0, the reported progress equals async.progress.
    /// </summary>
    private const float BUNDLE_PROGRESS_BAR_AMT = 0.0f;
    private const float SCENE_PROGRESS_BAR_AMT = 1.0f;

    private UILoadingTime m_loadingTime = null;
    float m_time;

    private string m_previousLevel = string.Empty;
    /// <summary>
    /// ArcticTransition reads this value to decide whether it was entered from the paired scene.
    /// </summary>
    public string previousLevel { get { return m_previousLevel; } }

    public void SetDependencies(string[] dependencies)
    {
        m_dependencies = dependencies;
    }

    /// <summary>
    /// A later call for the same scene replaces its bundle.
    /// </summary>
    public void SetBundleForScene(string scene, string bundle)
    {
        if (m_sceneBundles.ContainsKey(scene))
        {
            m_sceneBundles[scene] = bundle;
        }
        else
        {
            m_sceneBundles.Add(scene, bundle);
        }
    }

    public void LoadLevel(string level, string bundle = "", bool loadingScreen = true, bool reverse = false)
    {
        // An explicitly passed bundle takes precedence over the registered mapping.
        if (string.IsNullOrEmpty(bundle) && m_sceneBundles.ContainsKey(level))
        {
            bundle = m_sceneBundles[level];
        }

        StartCoroutine(LoadLevelRoutine(level, bundle, loadingScreen, reverse));
    }

    public void ShowLoading(bool e)
    {
        GameObject ui = GameObject.FindGameObjectWithTag("UI");
        if (ui != null)
        {
            ui.SetActive(e);
        }
    }


    /// Load level Async

    IEnumerator LoadLevelRoutine(string level, string bundle = "", bool loadingScreen = true, bool reverse = false)
    {
        // Recorded before any load so that it names the scene being left.
        m_previousLevel = Application.loadedLevelName;

        string loadingScene = "Loading";
        string transitionScene = "ArcticTransition";
        if (loadingScreen)
        {
            Application.LoadLevel(loadingScene);
        }
        else
        {
            Application.LoadLevel(transitionScene);
        }

        // Application.LoadLevel completes on the next frame, so this yield lets the intermediate
        // scene's objects be found below.
        yield return 0;

        UILoading loading = FindObjectOfType(typeof(UILoading)) as UILoading;
        if (loading)
        {
            JobType job = Job.GetTypeFromLevelName(level);
            // -1 means no job matches the level, so the loading UI shows the previous level in its
            // place.
            if (job == (JobType)(-1))
            {
                loading.SetLoading(m_previousLevel);
            }
            else
            {
                loading.SetLoading(job);
            }
        }

        SceneTransitionController sceneTransitionController = FindObjectOfType(typeof(SceneTransitionController)) as SceneTransitionController;
        if (sceneTransitionController)
        {
            sceneTransitionController.StartLoading(reverse);
        }

        yield return new WaitForEndOfFrame();

        if (loading)
        {
            // Removes the loading scene's AudioListener so it does not remain alongside the target
            // scene's listener.
            AudioListener listener = loading.GetComponentInChildren<AudioListener>();
            if (null != listener)
            {
                Destroy(listener);
            }

            // Keeps the loading UI alive through LoadLevelAsync so it can report progress.
            DontDestroyOnLoad(loading.gameObject);
        }

        if (sceneTransitionController)
        {
            DontDestroyOnLoad(sceneTransitionController.gameObject);
        }

        AsyncOperation async = Application.LoadLevelAsync(level);
        //progressbar
        while (!async.isDone)
        {
            if (loading)
            {
                loading.SetProgress(async.progress * SCENE_PROGRESS_BAR_AMT);
                loading.SetStatus("loading " + bundle);

                if (m_loadingTime != null)
                {
                    m_time += Time.deltaTime;
                    float convert = async.progress * SCENE_PROGRESS_BAR_AMT * 100;
                    // This works out to m_time / progress - m_time, an estimate of the time
                    // remaining. With 2 s elapsed at progress 0.4, it gives 5 - 2 = 3 s.
                    float result = (100 * m_time / convert) - m_time;
                    m_loadingTime.SetTime(result);
                }
            }

            yield return 0;
        }

        if (loading)
        {
            // Marks the loading as finished once the async operation is done.
            loading.ShowIntro(false);
            loading.SetProgress(1.0f);
        }

        yield return new WaitForEndOfFrame();
        yield return 0;

        SceneTransition sceneTransition = FindObjectOfType(typeof(SceneTransition)) as SceneTransition;
        if (sceneTransition)
        {
            // Lets a SceneTransition in the newly loaded scene start its outro;
            // DontRequireReceiver avoids an error when nothing handles it.
            sceneTransition.SendMessage("OnBeginOutro", SendMessageOptions.DontRequireReceiver);
        }

        if (loading)
        {
            // The loading UI survives scene loads, so it has to be destroyed explicitly here.
            Destroy(loading.gameObject);
        }

        // Waits for the unused-asset unload to finish before forcing a garbage collection.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
