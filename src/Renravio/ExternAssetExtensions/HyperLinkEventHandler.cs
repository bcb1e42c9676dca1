/*
 * Reacts to hyperlink clicks in level instructions that the UI service reports. It runs the parent
 * block when the clicked link name equals the configured one. Before running, it writes the link
 * name into the flowchart's string variable named hyperlink, if that variable exists.
 */
using UnityEngine;
using Fungus;
using Renravio.Services;
using GarsaZo.ServiceLoader;

namespace Renravio.ExternAssetExtensions
{
    [EventHandlerInfo("_Renravio",
                      "HyperLink Clicked",
                      "Triggered when the user clicked a hyperlink. " +
                      "If a string variable named 'hypertext' is defined, its value is set to the hypertext name!")]
    public class HyperLinkEventHandler : EventHandler
    {
        [Tooltip("Trigger at this name attribute. Defined in Tag of the link: <a name=\"linkName\">")]
        [SerializeField] protected string linkName;

        protected UIService uiService;

        protected virtual void Awake()
        {
            uiService = ServiceLocator.Instance.GetService<UIService>();
            uiService.onLevelInstructionHyperLink += OnLevelInstructionHyperLink;
        }

        protected virtual void OnDestroy()
        {
            uiService.onLevelInstructionHyperLink -= OnLevelInstructionHyperLink;
        }

        protected virtual void OnLevelInstructionHyperLink(string linkName)
        {
            // Ignores clicks while this object is inactive or its flowchart is disabled. An empty
            // configured name can never match, because empty incoming names are rejected first.
            if (gameObject.activeInHierarchy &&
                parentBlock.GetFlowchart().enabled &&
                !string.IsNullOrEmpty(linkName) &&
                linkName == this.linkName)
            {
                if (ParentBlock.GetFlowchart().HasVariable("hyperlink"))
                {
                    ParentBlock.GetFlowchart().SetStringVariable("hyperlink", linkName);
                }

                ExecuteBlock();
            }
        }
    }
}
