/*
 * Fungus command that starts the default clip of a character's Animation component on its
 * BoneAnimation, keeping the mesh hidden until the end of that frame. It finds both components
 * under the parent of the command's Flowchart, so the flowchart must sit as a child of the
 * character object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using Renravio.Dialogs;
using SmoothMoves;

namespace Renravio.Dialogs
{
	[CommandInfo("_Renravio/Dialog",
				 "Play Default Character Clip",
				 "DON'T USE OUTSIDE A MONKEY'S SPECIFIC FLOWCHART")]
	public class PlayDefaultCharacterClipCommand : Command
	{
    private Coroutine frameDelayCoroutine;
    private SkinnedMeshRenderer animationRenderer;

    public override void OnEnter()
    {
      var fungusFlowchart = GetFlowchart();
      var monkeyTransform = fungusFlowchart.transform.parent;
      // Passing true also finds components on inactive objects. The BoneAnimation object is
      // activated below.
      var boneAnimation = monkeyTransform.GetComponentInChildren<BoneAnimation>(true);
      var animation = monkeyTransform.GetComponentInChildren<Animation>(true);
      animationRenderer = boneAnimation.GetComponent<SkinnedMeshRenderer>();

      var clip = animation.clip;
      var clipName = clip.name;

      boneAnimation.gameObject.SetActive(true);
      // Disabled before Play and re-enabled by the coroutine at end of frame. Continue does not
      // wait for that to happen.
      animationRenderer.enabled = false;
      boneAnimation.Play(clipName);

      frameDelayCoroutine = StartCoroutine(FrameDelayCoroutine());

      Continue();
    }

    public override Color GetButtonColor() { return Color.cyan; }
    public override string GetSummary() { return "from flowchart"; }

    private IEnumerator FrameDelayCoroutine ()
    {
      yield return new WaitForEndOfFrame();
      animationRenderer.enabled = true;
    }
  }
}
