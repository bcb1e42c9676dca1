using UnityEngine;
using UnityEngine.Events;

namespace Polylux
{
	/// <summary>
	/// !!OBSOLETE!! Moved Allmost all to AbstractSlide so that people can write own behaviours. This class has emptys due to backward
	/// compatibility
	/// </summary>
	[AddComponentMenu("UI/Polylux/Slide")]
	public class Slide : AbstractSlide
	{
	    [SerializeField]
	    private bool switchBackOnEsc = true;

	    protected void Update()
        {
            if (switchBackOnEsc && Input.GetKeyUp(KeyCode.Escape) && UIContext.CurrentSlide == this && UIContext.EscapeFrame != Time.frameCount)
            {
                UIContext.EscapeFrame = Time.frameCount;
                SwitchBack();
            }
        }
    }
}
