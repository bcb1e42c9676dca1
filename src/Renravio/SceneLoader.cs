/*
 * Loads a scene asynchronously or unloads one at once, reporting each stage through UnityEvents.
 * Load starts SceneManager.LoadSceneAsync, then a coroutine polls the operation every
 * checkInterval seconds, copying its progress into Progress and firing onCheck until it is done,
 * after which onFinished and onEnd fire. A null operation fires onFailed and onEnd instead. Unload
 * writes the same sceneName, progress and success fields, so Progress and Success describe
 * whichever call ran last.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.Serialization;

namespace Renravio
{
    public class SceneLoader : MonoBehaviour
    {
        #region Variables
        [Header("General")]
        [SerializeField] string sceneName = string.Empty;
        /// <summary>
        /// When true, onCheck fires once more just before onFinished; that refresh reads the
        /// finished operation, so listeners see progress 1.
        /// </summary>
        [SerializeField] bool invokeOnCheckBeforeOnFinished = false;
        /// <summary>
        /// When true, onCheck fires before onFailed; a load that failed to start has no operation,
        /// so that check reports progress 0.
        /// </summary>
        [SerializeField] bool invokeOnCheckBeforeOnFailed = false;
        [SerializeField] bool freeUnusedAssetsAfterOnBegin = false;
        [SerializeField] bool freeUnusedAssetsAfterOnFinish = false;

        [SerializeField] public UnityEvent onBegin = null;
        [SerializeField] public UnityEvent onCheck = null;
        [SerializeField] public UnityEvent onFinished = null;
        [SerializeField] public UnityEvent onFailed = null;
        [SerializeField] public UnityEvent onEnd = null;

        [Header("Loading")]
        [SerializeField] float checkInterval = 1;
        LoadSceneMode mode = LoadSceneMode.Additive;
        AsyncOperation operation = null;
        /// <summary>
        /// Kept so a later Load or Unload can stop this poll; null whenever no poll is running.
        /// </summary>
        Coroutine coroutine = null;
        float progress = 0;
        bool success = false;

        [Header("Unloading")]
        [SerializeField] bool freeUnusedAssetsAfterUnload = false;

        [SerializeField] public UnityEvent onBeginUnload = null;
        [SerializeField] public UnityEvent onFinishedUnload = null;
        [SerializeField] public UnityEvent onFailedUnload = null;
        [SerializeField] public UnityEvent onEndUnload = null;

        delegate void InvokeDelegate();
        #endregion

        #region Properties
        public string SceneName { get { return sceneName; } }
        public float Progress { get { return progress; } }
        public bool Success { get { return success; } }
        public LoadSceneMode Mode { get { return mode; } }
        public AsyncOperation Operation { get { return operation; } }
        public Scene Scene { get { return SceneManager.GetSceneByName(sceneName); } }
        #endregion

        #region Private
        /// <summary>
        /// Refreshes progress before firing, so listeners reading Progress get the current value.
        /// </summary>
        void InvokeOnCheck()
        {
            if (operation == null) progress = 0;
            else progress = operation.progress;
            onCheck.Invoke();
        }

        void InvokeOnBegin()
        {
            UnityEngine.Debug.LogFormat("Started loading scene: '<i>{0}</i>'", sceneName);
            onBegin.Invoke();
        }

        void InvokeOnEnd()
        {
            UnityEngine.Debug.LogFormat("Stopped loading scene: '<i>{0}</i>'", sceneName);
            onEnd.Invoke();
        }

        /// <summary>
        /// Sets progress and success before any listener runs, then runs the optional check,
        /// onFinished and the optional asset cleanup, with onEnd last.
        /// </summary>
        void InvokeOnFinished()
        {
            progress = 1;
            success = true;
            if (invokeOnCheckBeforeOnFinished) InvokeOnCheck();
            UnityEngine.Debug.LogFormat("Finished loading scene: '<i>{0}</i>'", sceneName);
            onFinished.Invoke();
            if (freeUnusedAssetsAfterOnFinish)
                Resources.UnloadUnusedAssets();
            InvokeOnEnd();
        }

        void InvokeOnFailed()
        {
            if (invokeOnCheckBeforeOnFailed) InvokeOnCheck();
            UnityEngine.Debug.LogErrorFormat("Failed loading scene: '<i>{0}</i>'", sceneName);
            onFailed.Invoke();
            InvokeOnEnd();
        }
        #endregion

        #region Public
        /// <summary>
        /// Stopping the previous poll first keeps two coroutines from writing the shared fields;
        /// the earlier AsyncOperation keeps running, but no event reports it.
        /// </summary>
        public void Load(string sceneName, LoadSceneMode mode)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }

            this.sceneName = sceneName;
            this.mode = mode;

            progress = 0;
            success = false;

            InvokeOnBegin();
            if (freeUnusedAssetsAfterOnBegin)
                Resources.UnloadUnusedAssets();

            operation = SceneManager.LoadSceneAsync(sceneName, mode);

            if (operation == null)
            {
                InvokeOnFailed();
                return;
            }

            // StartCoroutine runs the coroutine up to its first yield, so onCheck fires twice in
            // the frame Load is called: here and on the coroutine's first pass.
            InvokeOnCheck();
            coroutine = StartCoroutine(CheckCoroutine());
        }

        IEnumerator CheckCoroutine()
        {
            while (true)
            {
                if (operation.isDone && operation.progress == 1)
                {
                    InvokeOnFinished();
                    coroutine = null;
                    yield break;
                }

                InvokeOnCheck();
                yield return new WaitForSeconds(checkInterval);
            }
        }

        /// <summary>
        /// Stops a running load poll as Load does. UnloadScene returns at once, so every unload event
        /// fires inside this call; onEndUnload fires before the asset cleanup, the reverse of the
        /// load path.
        /// </summary>
        public void Unload(string sceneName)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }

            this.sceneName = sceneName;
            progress = 0;
            success = false;
            UnityEngine.Debug.LogFormat("Started unloading scene: '<i>{0}</i>'", sceneName);
            onBeginUnload.Invoke();
            bool result = SceneManager.UnloadScene(sceneName);
            if (result)
            {
                progress = 1;
                success = true;
                UnityEngine.Debug.LogFormat("Finished unloading scene: '<i>{0}</i>'", sceneName);
                onFinishedUnload.Invoke();
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("Failed unloading scene: '<i>{0}</i>'", sceneName);
                onFailedUnload.Invoke();
            }
            onEndUnload.Invoke();
            UnityEngine.Debug.LogFormat("Stopped unloading scene: '<i>{0}</i>'", sceneName);
            if (freeUnusedAssetsAfterUnload)
                Resources.UnloadUnusedAssets();
        }
        #endregion
    }
}
