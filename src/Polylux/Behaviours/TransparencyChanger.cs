/*
 * Three slide behaviours that add nothing to the adapter's empty handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Polylux.Behaviours
{

	public class BeModal : AbstractSlideBehaviourAdapter
	{
	}

	public class BeOpaque : AbstractSlideBehaviourAdapter
	{
	}

	public class BeTransparent : AbstractSlideBehaviourAdapter
	{
	}


}
