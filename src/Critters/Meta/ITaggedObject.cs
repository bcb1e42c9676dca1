/*
 * Contract for objects that can be queried for, given and stripped of string tags.
 */
using UnityEngine;

namespace Critters.Meta
{
    public interface ITaggedObject
    {
        bool HasTag(string tag);

        void AddTag(string tag);

        void RemoveTag(string tag);
    }
}
