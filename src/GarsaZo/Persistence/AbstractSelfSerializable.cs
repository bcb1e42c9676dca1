using System;
using UnityEngine;

namespace GarsaZo.Persistence
{
	/*
	 * Inherit from this to enable your data to serialize and deserialize itself
	 * Needs a spezial serializer as the generic param. 
	 * 
	 * */
	[Serializable]
    public abstract class AbstractSelfSerializable<TSerializer> where TSerializer : ISerializer, new() {
		
		
		//Serializer Singleton since we it as static functions
        static private TSerializer serializer;
        static private TSerializer Serializer {
			
            get {
                if (serializer == null)
                    serializer = new TSerializer();

                return serializer;
            }
			
        }



		/*
		 * Inheritance Frame Work
		 * */

		/*
		* serializes this object to return a serialized String
		* 
		* */
		public virtual string Serialize() {

            return Serializer.Serialize(this);
  
  
      
        }
      

        /*
         * deserializes serialized data to return a deserialized object.
         * */
		static public System.Object Deserialize(string serializedData) {
            return Serializer.Deserialize(serializedData);

        }
     



    }
}
