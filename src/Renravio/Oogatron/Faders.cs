/*
 * Audio faders are described as inspector key entries that become index entries. A fader's own key
 * is registered in the fader table, while its clip, layer and cross-fade layer keys are looked up
 * as indexes in the clip and layer tables. A failed lookup keeps the invalid index, and an error
 * is logged only when the fader's fade type needs the missing target.
 */
namespace Renravio.Oogatron
{
    using KeyTables;
    using System;
    using UnityEngine;

    public static class Faders
    {
        public enum FadeType
        {
            PassThrough,   // just pass through without any fade
            PlayClip,      // just play the given clip (no fading)
            StopLayer,     // just stop the give layer (no fading)
            FadeInClip,    // fade in the given clip, stop other clips in this layer (if the target clip is not already playing)
            CrossFadeLayer // cross fade from currently playing clip into the new layer (used to switch to gameplay music). Just stop if no clip is playing on target layer
        }

        /// <summary>
        /// Runtime form of a fader with every key replaced by a table index; each Has property is
        /// true only when that index differs from KeyTables.Index.Invalid.
        /// </summary>
        [Serializable]
        public class IndexEntry
        {
            public int                  faderIndex;
            public FadeType             fadeType;
            public int                  fadeClipIndex;
            public int                  fadeLayerIndex;
            public int                  crossFadeLayerIndex;
            public float                fadeLength;
            public bool                 useLevelMusicAsClip;


            public bool HasFadeClip
            {  get { return fadeClipIndex != KeyTables.Index.Invalid; }  }

            public bool HasFadeLayer
            {  get { return fadeLayerIndex != KeyTables.Index.Invalid; }  }

            public bool HasCrossFadeLayer
            {  get { return crossFadeLayerIndex != KeyTables.Index.Invalid; }  }
        }

        [Serializable]
        public class KeyEntry : IKeyEntry<IndexEntry, string>
        {
            public string               faderKey;
            public FadeType             fadeType;
            /// <summary>
            /// The three reference keys start as empty strings rather than null, and each is looked
            /// up in OnFillReferences even when the fade type does not use it.
            /// </summary>
            public string               fadeClipKey         = string.Empty;
            public string               fadeLayerKey        = string.Empty;
            public string               crossFadeLayerKey   = string.Empty;
            public float                fadeLength;
            public bool                 useLevelMusicAsClip;


            public string EntryKey
            {  get { return faderKey;  }  }

            /// <summary>
            /// Copies the plain settings and stores the fader's own index as returned by the
            /// provider; the reference indexes are set separately in OnFillReferences.
            /// </summary>
            public void OnFillKey(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.faderIndex           = provider.AddEntryIndex(TableIndex.FaderTable, faderKey);
                entry.fadeType             = fadeType;
                entry.fadeLength           = fadeLength;
                entry.useLevelMusicAsClip  = useLevelMusicAsClip;
            }


            public void OnFillReferences(ref IndexEntry entry, ITableProvider<string> provider)
            {
                entry.fadeClipIndex  = provider.GetEntryIndex(TableIndex.ClipTable, fadeClipKey);
                entry.fadeLayerIndex = provider.GetEntryIndex(TableIndex.LayerTable, fadeLayerKey);
                entry.crossFadeLayerIndex = provider.GetEntryIndex(TableIndex.LayerTable, crossFadeLayerKey);

                // A clip is needed only by PlayClip and FadeInClip, and not when
                // useLevelMusicAsClip is set; for example a PlayClip fader with
                // useLevelMusicAsClip true and an empty clip key logs nothing.
                if (!entry.HasFadeClip && !entry.useLevelMusicAsClip)
                {
                    if (fadeType == FadeType.FadeInClip ||  fadeType == FadeType.PlayClip)
                    {
                        Debug.LogErrorFormat("Can't find clip <i>{0}</i> via fader <i>{1}</i> although required by <i>{2}</i>", fadeClipKey, faderKey, EnumMeta<FadeType>.GetEntry(fadeType).Name);
                    }
                }

                // StopLayer and CrossFadeLayer both need the fade layer; PassThrough needs no
                // target and never logs.
                if (!entry.HasFadeLayer)
                {
                    if (fadeType == FadeType.StopLayer || fadeType == FadeType.CrossFadeLayer)
                    {
                        Debug.LogErrorFormat("Can't find layer <i>{0}</i> via fader <i>{1}</i> although required by <i>{2}</i>", fadeLayerKey, faderKey, EnumMeta<FadeType>.GetEntry(fadeType).Name);
                    }
                }

                // CrossFadeLayer also needs a second layer, so it can log twice when both layer
                // keys fail.
                if (!entry.HasCrossFadeLayer && fadeType == FadeType.CrossFadeLayer)
                {
                    Debug.LogErrorFormat("Can't find layer <i>{0}</i> via fader <i>{1}</i> although required by <i>{2}</i>", crossFadeLayerKey, faderKey, EnumMeta<FadeType>.GetEntry(fadeType).Name);
                }
            }
        }

        [Serializable]
        public class KeyTable : KeyTable<string, KeyEntry, IndexEntry>
        { }

        [Serializable]
        public class IndexTable : IndexTable<IndexEntry>
        { }
    }
}
