/*
 * Defines ScriptableObject assets that hold clip, fader and layer key tables, and a serializable
 * Database that gathers four tables, volumes included, and builds runtime index tables from them.
 * Init sizes the group and each index table from the table counts, fills keys for all four tables,
 * then fills references for all four.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace Renravio.Oogatron
{
  //
  // OogatronClipTable
  //
  [CreateAssetMenu (fileName = "clipTable", menuName = "Renravio/Oogatron/Clip Table")]
  public class OogatronClipTable : ScriptableObject
  {
    [SerializeField]
    public Clips.KeyTable table = new Clips.KeyTable ();
  }

  //
  // Database
  // 
  [Serializable]
  public class Database : KeyTables.TableGroup<string>
  {
    [SerializeField]
    public OogatronClipTable clipTable;

    [SerializeField]
    public OogatronLayerTable layerTable;

    [SerializeField]
    public OogatronVolumeTable volumeTable;

    [SerializeField]
    public OogatronFaderTable faderTable;

    /// <summary>
    /// Hidden from the inspector and rebuilt from scratch by each Init.
    /// </summary>
    [HideInInspector]
    public Clips.IndexTable clipIndexTable;

    [HideInInspector]
    public Layers.IndexTable layerIndexTable;

    [HideInInspector]
    public Volumes.IndexTable volumeIndexTable;

    [HideInInspector]
    public Faders.IndexTable faderIndexTable;

    public void Init ()
    {
      // Positions are clip, layer, volume, fader; the Resize calls read counts by those positions,
      // and all four table assets must be assigned or this line throws.
      int[] counts = new[] {clipTable.table.Count, layerTable.table.Count, volumeTable.table.Count, faderTable.table.Count};

      Setup (counts, false);

      clipIndexTable = new Clips.IndexTable ();
      layerIndexTable = new Layers.IndexTable ();
      volumeIndexTable = new Volumes.IndexTable ();
      faderIndexTable = new Faders.IndexTable ();

      clipIndexTable.Resize (counts[0]);
      layerIndexTable.Resize (counts[1]);
      volumeIndexTable.Resize (counts[2]);
      faderIndexTable.Resize (counts[3]);

      // All four tables get their keys before any gets references; keep that order when adding a
      // table.
      FillKeys (clipTable.table, clipIndexTable);
      FillKeys (layerTable.table, layerIndexTable);
      FillKeys (volumeTable.table, volumeIndexTable);
      FillKeys (faderTable.table, faderIndexTable);

      FillReferences (clipTable.table, clipIndexTable);
      FillReferences (layerTable.table, layerIndexTable);
      FillReferences (volumeTable.table, volumeIndexTable);
      FillReferences (faderTable.table, faderIndexTable);

    }
  }

  //
  // OogatronFaderTable
  //
  [CreateAssetMenu (fileName = "faderTable", menuName = "Renravio/Oogatron/Fader Table")]
  public class OogatronFaderTable : ScriptableObject
  {
    [SerializeField]
    public Faders.KeyTable table = new Faders.KeyTable ();
  }

  //
  // OogatronLayerTable
  //
  [CreateAssetMenu (fileName = "layerTable", menuName = "Renravio/Oogatron/Layer Table")]
  public class OogatronLayerTable : ScriptableObject
  {
    [SerializeField]
    public Layers.KeyTable table = new Layers.KeyTable ();
  }


}
