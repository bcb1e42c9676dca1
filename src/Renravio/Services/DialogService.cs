/*
 * Service that tracks Fungus flowchart blocks and the current dialogs. Init only creates the
 * character map; AfterAllInitialized fetches the UI and transition services and wires every
 * tracker's begin and end events to the UI input-blocker counter and, for the outro and global
 * trackers, to transition events. The Set methods sort a flowchart's blocks into trackers by event
 * handler type, and the Register methods record characters, dialogs and say dialogs.
 */
namespace Renravio.Services
{
    using Dialogs;
    using Fungus;
    using GarsaZo.ServiceLoader;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class DialogService : AbstractNeedInitService
    {
        /// <summary>
        /// All four trackers must be assigned in the inspector, because AfterAllInitialized
        /// subscribes to each one without a null check.
        /// </summary>
        [SerializeField]
        public FungusBlockTracker               introDialogTracker;
        public FungusBlockTracker IntroDialogTracker
        {  get { return introDialogTracker; }  }

        [SerializeField]
        public FungusBlockTracker               outroDialogTracker;
        public FungusBlockTracker OutroDialogTracker
        {  get { return outroDialogTracker; }  }

        [SerializeField]
        public FungusBlockTracker               levelDialogTracker;
        public FungusBlockTracker LevelDialogTracker
        {  get { return levelDialogTracker; }  }

        [SerializeField]
        public FungusBlockTracker               globalDialogTracker;
        public FungusBlockTracker GlobalDialogTracker
        {  get { return globalDialogTracker; }  }

        public IDialog                          DialogProp      { get; protected set; }
        public SayDialog                        SayDialogProp   { get; protected set; }
        /// <summary>
        /// Created in Init, so RegisterCharacter and GetCharacter need Init to have run first.
        /// </summary>
        private Dictionary<string, DialogCharacter> characterMap;


        // services
        private UIService                       uiService;

        private TransitionService               transitionsService;

        
        //
        // object state and behavior
        //

        public override string Name
        {  get { return "DialogService"; }  }


        public override void Close()
        {
        }


        public override IEnumerator Init()
        {
            characterMap = new Dictionary<string, DialogCharacter>();

            yield return new WaitForEndOfFrame();

            initFinished.Invoke(this, true);
        }


        public override void AfterAllInitialized()
        {
            // services
            uiService = ServiceLocator.Instance.GetService<UIService>();
            transitionsService = ServiceLocator.Instance.GetService<TransitionService>();

            // input-blocker
            foreach (FungusBlockTracker tracker in new FungusBlockTracker[] {introDialogTracker, outroDialogTracker, levelDialogTracker, globalDialogTracker})
            {
                // Every block begin raises the UI input-blocker counter and every end lowers it;
                // these listeners are added again each time AfterAllInitialized is called.
                tracker.onBeginBlock.AddListener(uiService.IncreaseInputBlockerCounter);
                tracker.onEndBlock.AddListener(uiService.DecreaseInputBlockerCounter);
            }

            // transitions
            outroDialogTracker.onEndBlock.AddListener(transitionsService.DiggingEvent.Events[Transitions.DiggingEvent.Event.EndTreasureDialog].Invoke);
            // The global tracker's end feeds two transition triggers, both for
            // SecretLevelReminderDone, while the outro tracker's end triggers EndTreasureDialog.
            globalDialogTracker.onEndBlock.AddListener(transitionsService.EndMapEnter.Events[Transitions.EndMapEnter.Event.SecretLevelReminderDone].Invoke);
            globalDialogTracker.onEndBlock.AddListener(transitionsService.DiggingEvent.Events[Transitions.DiggingEvent.Event.SecretLevelReminderDone].Invoke);
        }


        //
        // methods
        //

        public void RegisterCharacter(string charName, DialogCharacter dialogChar)
        {
            // Dictionary.Add throws ArgumentException when charName is already registered, so each
            // character name can be registered once.
            characterMap.Add(charName, dialogChar);
        }

        public DialogCharacter GetCharacter(string charName)
        {
            // Unknown names give null instead of throwing.
            if (!characterMap.ContainsKey(charName))
            {
                return null;
            }

            return characterMap[charName];
        }

        public void RegisterDialog(IDialog dialog)
        {
            DialogProp = dialog;
        }


        public void DeregisterDialog(IDialog dialog)
        {
            // Clears only when the same instance is still registered, so an old dialog
            // deregistering after a newer one registered leaves the newer one in place.
            if (DialogProp == dialog)
            {
                DialogProp = null;
            }
        }


        public void RegisterSayDialog(SayDialog sayDialog)
        {
            SayDialogProp                   = sayDialog;

            // Also sets Fungus's static active say dialog; DeregisterSayDialog leaves that
            // unchanged.
            SayDialog.ActiveSayDialog       = sayDialog;
        }


        public void DeregisterSayDialog(SayDialog sayDialog)
        {
            if (SayDialogProp == sayDialog)
            {
                SayDialogProp = null;
            }
        }

        public IEnumerable<Block> IterateFlowchartBlocks(Flowchart flowchart)
        {
            // Without arguments GetComponentsInChildren includes the flowchart's own GameObject
            // and skips inactive ones; the array is built when enumeration starts and then yielded
            // one by one.
            Block[] blocks = flowchart.GetComponentsInChildren<Block>();

            foreach (Block block in blocks)
            {
                yield return block;
            }
        }

        public void SetLevelBlockTrackers(Flowchart flowchart)
        {
            List<Block> blocksIntro                         = new List<Block>();
            List<Block> blocksOutro                         = new List<Block>();
            List<Block> blocksLevel                         = new List<Block>();

            foreach (Block block in IterateFlowchartBlocks(flowchart))
            {
                // Checks run in order and the first match wins; a block whose handler matches none
                // of these types, such as one with no event handler, goes into no tracker.
                if (block._EventHandler is FlowchartEnabled || block._EventHandler is ExternAssetExtensions.LevelStartedEventHandler)
                {
                    blocksIntro.Add(block);
                }
                else if (block._EventHandler is ExternAssetExtensions.TreasureFoundEventHandler)
                {
                    blocksOutro.Add(block);
                }
                else if (block._EventHandler is ExternAssetExtensions.ItemConfirmedEventHandler || block._EventHandler is ExternAssetExtensions.ItemFoundEventHandler || block._EventHandler is ExternAssetExtensions.ForcedActionEventHandler)
                {
                    blocksLevel.Add(block);
                }
            }

            // Only the intro, outro and level trackers are set here; the global tracker is handled
            // by SetGlobalBlockTrackers.
            introDialogTracker.SetBlocks(blocksIntro);
            outroDialogTracker.SetBlocks(blocksOutro);
            levelDialogTracker.SetBlocks(blocksLevel);
        }
        
        public void UnsetLevelBlockTrackers()
        {
            introDialogTracker.UnsetBlocks();
            outroDialogTracker.UnsetBlocks();
            levelDialogTracker.UnsetBlocks();
        }

        public void SetGlobalBlockTrackers(Flowchart flowchart)
        {
            List<Block> blocksGlobal                         = new List<Block>();

            foreach (Block block in IterateFlowchartBlocks(flowchart))
            {
                // Five handler types count as global; a block matching none of them is ignored.
                if (block._EventHandler is ExternAssetExtensions.HyperLinkEventHandler ||
                    block._EventHandler is ExternAssetExtensions.MonkeyChatterEventHandler ||
                    block._EventHandler is ExternAssetExtensions.SecretLevelLockedEventHandler ||
                    block._EventHandler is ExternAssetExtensions.SecretLevelReminderEventHandler ||
                    block._EventHandler is ExternAssetExtensions.TriedToDigInWaterEventHandler)
                {
                    blocksGlobal.Add(block);
                }
            }

            globalDialogTracker.SetBlocks(blocksGlobal);
        }

        public void UnsetGlobalBlockTrackers()
        {
            globalDialogTracker.UnsetBlocks();
        }
    }
}
