/*
 * Turns stage entries into Fungus block runs. Each EnterStage method writes a spot name into a
 * string variable and then executes the enter block, while LeaveStage runs the leave block and
 * leaves the variable as it was.
 */
using Fungus;
using UnityEngine;

using Renravio.Services;
using GarsaZo.ServiceLoader;

namespace Renravio.Dialogs
{
  public class DialogCharacterFlowChartAdapter : MonoBehaviour
  {
    [SerializeField] private Flowchart flowChart;
    [SerializeField] private Block enterBlock, leaveBlock;
    [SerializeField] private StringVariable spotVariable;
    [Header("Stage Spot Variable Names")]
    [SerializeField] private string leftSpot = "Left";
    [SerializeField] private string rightSpot = "Right";
    [SerializeField] private string bottomSpot = "Bottom";
    [SerializeField] private string topSpot = "Top";

    public void EnterStageLeft() {
      // Set before ExecuteBlock, so the block reads this spot rather than the one from the
      // previous call.
      spotVariable.Value = leftSpot;
      flowChart.ExecuteBlock(enterBlock);
    }

    public void EnterStageRight() {
      spotVariable.Value = rightSpot;
      flowChart.ExecuteBlock(enterBlock);

    }

    public void EnterStageBottom() {
      spotVariable.Value = bottomSpot;
      flowChart.ExecuteBlock(enterBlock);
    }

    public void EnterStageTop() {
      spotVariable.Value = topSpot;
      flowChart.ExecuteBlock(enterBlock);
    }

    public void LeaveStage() {
      flowChart.ExecuteBlock(leaveBlock);
    }
  }
}
