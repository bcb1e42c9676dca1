/*
 * Holds the outcome of one round of progress in static state: a found bottle, a finished level and
 * up to two unlocked level ids. A value of -1 means none, and each Has property tests for a value
 * above -1. The static constructor runs Reset, so every id starts at -1, and unlocks are added
 * through PushUnlockedLevelId and read back by 1-based slot.
 */
using UnityEngine;

public static class ProgressionChanges
{
  public static int FoundBottleId { get; set; }

  public static int FinishedLevelId { get; set; }

  public static int UnlockedLevelId1 { get; private set; }

  public static int UnlockedLevelId2 { get; private set; }

  public static bool HasFoundBottleId { get { return FoundBottleId > -1; } }

  public static bool HasFinishedLevelId { get { return FinishedLevelId > -1; } }

  public static bool HasUnlockedLevelId1 { get { return UnlockedLevelId1 > -1; } }

  public static bool HasUnlockedLevelId2 { get { return UnlockedLevelId2 > -1; } }

  /// <summary>
  /// Slot 2 is only filled after slot 1, so a set slot 2 implies a count of 2.
  /// </summary>
  public static int UnlockedLevelIdCount { get { return HasUnlockedLevelId2 ? 2 : HasUnlockedLevelId1 ? 1 : 0; } }

  static ProgressionChanges()
  {
    Reset ();
  }

  public static bool IsUnlockedLevelId (int levelId)
  {
    // An argument of -1 matches any empty slot.
    return UnlockedLevelId1 == levelId || UnlockedLevelId2 == levelId;
  }

  public static void Reset ()
  {
    FoundBottleId = -1;
    FinishedLevelId = -1;
    UnlockedLevelId1 = -1;
    UnlockedLevelId2 = -1;
  }

  public static bool PushUnlockedLevelId (int levelId)
  {
    if (!HasUnlockedLevelId1)
    {
      UnlockedLevelId1 = levelId;
    }
    else if (!HasUnlockedLevelId2)
    {
      UnlockedLevelId2 = levelId;
    }
    else
    {
      return false;
    }

    return true;
  }

  public static int GetUnlockedLevelId (int index)
  {
    if (index == 1 && HasUnlockedLevelId1)
    {
      return UnlockedLevelId1;
    }

    if (index == 2 && HasUnlockedLevelId2)
    {
      return UnlockedLevelId2;
    }

    return -1;
  }

}
