/*
 * Player settings stored through the JSonSerializer-based self-serializing base: sound and music
 * volumes starting at 0.5, a purchase flag and first-startup tracking; both serialization
 * callbacks are empty.
 */
namespace Renravio.Persistence
{
    using GarsaZo.Persistence;
    using System;
    using UnityEngine;

    [Serializable]
    public class SettingsModel : AbstractPersistableSelfSerializable<JSonSerializer<SettingsModel>>, IKSSerializationCallbackReceiver
    {
        [SerializeField]
        private bool                            forceFirstStartup   = false;
        [SerializeField]
        private bool                            firstStartup        = true;
        [SerializeField]
        public float                            soundVolume         = 0.5f;
        [SerializeField]
        public float                            musicVolume         = 0.5f;
        [SerializeField]
        public bool                             gamePurchased       = false;

        /// <summary>
        /// forceFirstStartup overrides the saved flag: with it set, IsFirstStartup stays true even
        /// after SetFirstStartupDone clears firstStartup.
        /// </summary>
        public bool IsFirstStartup
        {  get { return forceFirstStartup || firstStartup; }  }

        public void SetFirstStartupDone()
        {
            firstStartup = false;
        }

        public void OnBeforeSerialize()
        {   }

        public void OnAfterDeserialize()
        { }
    }
}
