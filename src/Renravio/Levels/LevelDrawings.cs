/*
 * Serializable list of drawings, each a shape Type with two GameObject endpoints, kept as an array
 * that Unity serializes with its owner.
 */
using System;
using UnityEngine;

namespace Renravio.Levels
{

  [Serializable]
  public class LevelDrawings
  {

    public enum Type
    {
      Point,
      Circle,
      Line,
      HalfLine,
      LineSegment
    }

    [Serializable]
    public class Entry
    {
      public Type type;
      public GameObject fromPoint;
      public GameObject toPoint;
    }

    [SerializeField]
    public Entry[] entries;

  }

}
