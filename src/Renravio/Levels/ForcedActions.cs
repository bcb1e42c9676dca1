/*
 * Serializable setup of forced actions: an animator with start and end state names plus an array
 * of entries, each naming an action and its parameters. The numbered Action values fall into three
 * bands, 1 to 5, 100 to 103 and 200 to 203, which the static checks test by range. The
 * DrawingTools overloads first map a tool to an Action.
 */
using System;
using UnityEngine;

namespace Renravio.Levels
{

  [Serializable]
  public class ForcedActions
  {

    [Serializable]
    public enum Action
    {
      /// <summary>
      /// Values are compared by range, so a new action must be numbered inside the right band;
      /// Invalid at 0 lies in none.
      /// </summary>
      Invalid = 0,
      BeginErazer = 1,
      EndErazer = 2,
      UseErazer = 3,
      ScrollText = 4,
      Undo = 5,
      ToggleMenuOn = 100,
      ToggleMenuOff = 101,
      Dig = 102,
      Point = 103,
      LineSegment = 200,
      HalfLine = 201,
      Line = 202,
      Circle = 203
    }

    [SerializeField]
    public Animator animator;

    [SerializeField]
    public string animatorStartState;

    [SerializeField]
    public string animatorEndState;

    [SerializeField]
    public Entry[] entries;

    [Serializable]
    public class Entry
    {
      [SerializeField]
      public string actionName;

      [SerializeField]
      public Action action;

      [SerializeField]
      public GameObject fromPoint;

      [SerializeField]
      public GameObject toPoint;

      [SerializeField]
      public int shapesToEraze;

      [SerializeField]
      public string animationTrigger;

      /// <summary>
      /// Not serialized, so it is not saved with the asset and starts at 0 when loaded.
      /// </summary>
      [NonSerialized]
      public int erazedCount;

      [SerializeField]
      public float scrollPosToReach = 1;

    }

    public static bool IsStandaloneAction (Action action)
    {
      return action >= Action.BeginErazer && action <= Action.Undo;
    }

    public static bool IsClickAction (Action action)
    {
      return action >= Action.ToggleMenuOn && action <= Action.Point;
    }

    public static bool IsDragAction (Action action)
    {
      return action >= Action.LineSegment && action <= Action.Circle;
    }

    public static Action DrawingToolToAction (DrawingTools tool)
    {
      switch (tool)
      {
        case DrawingTools.Undo:
          return Action.Undo;
        case DrawingTools.Dig:
          return Action.Dig;
        case DrawingTools.Point:
          return Action.Point;
        case DrawingTools.LineSegment:
          return Action.LineSegment;
        case DrawingTools.HalfLine:
          return Action.HalfLine;
        case DrawingTools.Line:
          return Action.Line;
        case DrawingTools.Circle:
          return Action.Circle;
      }

      // Tools without a case map to Invalid, so all three tool checks return false for them.
      return Action.Invalid;
    }

    public static bool IsStandaloneAction (DrawingTools tool)
    {
      return IsStandaloneAction (DrawingToolToAction (tool));
    }

    public static bool IsClickAction (DrawingTools tool)
    {
      return IsClickAction (DrawingToolToAction (tool));
    }

    public static bool IsDragAction (DrawingTools tool)
    {
      return IsDragAction (DrawingToolToAction (tool));
    }

    public bool HasEntries
    {
      // False for a null or empty array.
      get { return entries != null && entries.Length > 0; }
    }

  }

}
