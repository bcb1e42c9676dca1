/*
 * Fungus writer that passes every text through a sibling string manipulator before typing it. The
 * manipulator is fetched in Awake before the base writer initializes. Write then rewrites the
 * content and hands everything else, including the completion callback, to the base coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using Fungus;
using GarsaZo.Interface;

namespace Renravio.Dialogs
{
    [RequireComponent(typeof(IStringManipulator))]
    public class WriterManipulated : Writer
    {
        private IStringManipulator textManipulator;

        protected override void Awake()
        {
            textManipulator = GetComponent<IStringManipulator>();
            base.Awake();
        }

        public override IEnumerator Write(string content, bool clear, bool waitForInput, bool stopAudio, AudioClip audioClip, Action onComplete)
        {
            content = textManipulator.ManipulateString(content);
            yield return base.Write(content, clear, waitForInput, stopAudio, audioClip, onComplete);
        }
    }
}
