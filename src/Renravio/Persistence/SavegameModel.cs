/*
 * Savegame data stored through the JSonSerializer-based self-serializing base: a ship level id
 * that starts at -1 and lists of finished level and found bottle ids; both serialization callbacks
 * are empty.
 */
namespace Renravio.Persistence
{
    using GarsaZo.Persistence;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class SavegameModel : AbstractPersistableSelfSerializable<JSonSerializer<SavegameModel>>, IKSSerializationCallbackReceiver
    {
        [SerializeField]
        public int                              shipLevelId         = -1;
        [SerializeField]
        public List<int>                        finishedLevelIds;
        [SerializeField]
        public List<int>                        foundBottleIds;

        public void OnBeforeSerialize()
        {   }

        public void OnAfterDeserialize()
        { }
    }
}
