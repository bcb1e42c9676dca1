/*
 * Keeps UI screens in named groups and shows or hides them by moving their transforms. A
 * registered screen is shown by parenting it under its group's object and hidden by parenting it
 * under an inactive container. Sibling order acts as a stack whose last child is the top. Screens
 * and groups are looked up by name in two dictionaries that Init creates, so every lookup needs
 * Init to have run first. Enabling a screen also fades in music and ambience entries named after
 * it, and starts or stops event music for one configured screen; this needs the audio service
 * fetched in AfterAllInitialized. The string and enum overloads resolve names and forward to the
 * GameScreen and GameScreenGroup versions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GarsaZo.ServiceLoader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renravio.Services
{
    public class GameScreenService : AbstractNeedInitService
    {
        /// <summary>
        /// Parent for disabled screens; Awake deactivates it so its children stay hidden even
        /// though each screen's own object is kept active.
        /// </summary>
        [SerializeField]
        private RectTransform disabledScreens = null;
        /// <summary>
        /// Default parent for screens given up by DeregisterScreen when no other parent is passed;
        /// also deactivated in Awake.
        /// </summary>
        [SerializeField]
        private RectTransform deregisteredScreens = null;
        /// <summary>
        /// Appended to a screen's name to form its music entry name, so a screen named Menu looks
        /// for MenuMusic.
        /// </summary>
        [SerializeField]
        private string screenMusicPostfix = "Music";
        /// <summary>
        /// Appended the same way for the ambience entry, which is also looked up in the music
        /// player slot.
        /// </summary>
        [SerializeField]
        private string screenAmbiencePostfix = "Ambience";
        /// <summary>
        /// The one screen name whose enabling starts event music and whose disabling stops it.
        /// </summary>
        [SerializeField] 
        private string eventMusicScreenName = "Level";
        /// <summary>
        /// Keyed by ScreenName, so two registered screens can't share a name.
        /// </summary>
        private Dictionary<string, GameScreen> screenDict = null;
        private Dictionary<string, GameScreenGroup> groupDict = null;
        private AudioService audioService = null;

        /// <summary>
        /// True only when the name is registered and the screen itself reports this service as its
        /// owner.
        /// </summary>
        public bool HasScreen(GameScreen screen)
        {
            return screenDict.ContainsKey(screen.ScreenName) && screen.ScreenService == this;
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown name; the indexers and name overloads
        /// rely on this.
        /// </summary>
        public GameScreen GetScreen(string screen)
        {
            if (!screenDict.ContainsKey(screen))
                return null;

            return screenDict[screen];
        }

        public GameScreen GetScreen(GameScreenEnum screen)
        {
            var screenName = EnumMeta<GameScreenEnum>.GetEntry(screen).Name;
            return GetScreen(screenName);
        }

        public bool HasGroup(string group)
        {
            return groupDict.ContainsKey(group);
        }

        public GameScreenGroup GetGroup(string group)
        {
            if (!groupDict.ContainsKey(group))
                return null;
            
            return groupDict[group];
        }

        public GameScreen this[string screen]
        {
            get { return GetScreen(screen); }
        }

        public GameScreen this[GameScreenEnum screen]
        {
            get { return GetScreen(screen); }
        }

        /// <summary>
        /// The top of a group's stack is its last child; a top child without a GameScreen component
        /// yields null.
        /// </summary>
        public GameScreen GetTopScreen(GameScreenGroup group)
        {
            var groupTrans = group.GroupTransform;
            if (groupTrans.childCount == 0)
                return null;

            var screenTrans = groupTrans.GetChild(groupTrans.childCount - 1);
            return screenTrans.GetComponent<GameScreen>();
        }

        override public string Name
        {
            get { return "GameScreenService"; }
        }

        override public void Close()
        {
            
        }

        override public IEnumerator Init()
        {
            // Presized to the number of GameScreenEnum entries; groups have no such count.
            screenDict = new Dictionary<string, GameScreen>(EnumMeta<GameScreenEnum>.Count);
            groupDict = new Dictionary<string, GameScreenGroup>();

            yield return new WaitForEndOfFrame();
            
            initFinished.Invoke(this, true);
        }

        override public void AfterAllInitialized()
        {
            // Until this runs audioService is null, and the enabling path of SetScreenEnabled
            // dereferences it, so screens should only be enabled after all services have
            // initialized.
            audioService = ServiceLocator.Instance.GetService<AudioService>();
        }

        private void Awake()
        {
            // Inactive containers hide their children in the hierarchy, which keeps disabled
            // screens invisible while SetScreenEnabled leaves every screen object active.
            disabledScreens.gameObject.SetActive(false);
            deregisteredScreens.gameObject.SetActive(false);
        }

        /// <summary>
        /// Showing or hiding is done purely by reparenting. Enabling appends the screen as the last
        /// child of its group's object and needs the group to be registered, else the dictionary
        /// lookup throws.
        /// </summary>
        private void SetScreenEnabled(GameScreen screen, bool state)
        {
            if (state)
            {
                var groupObj = groupDict[screen.GroupName].GroupObject;
                screen.ScreenTransform.SetParent(groupObj.transform, false);
                var musicName = screen.ScreenName + screenMusicPostfix;
                // With ScreenName Level, LevelMusic and LevelAmbience are each faded in only if
                // the music player has an entry of that name.
                if (audioService.Player.HasEntryIndex((int)AudioPlayerEnum.MUSIC, musicName))
                {
                    audioService.Player.Fade(musicName);
                }
                var ambienceName = screen.ScreenName + screenAmbiencePostfix;
                if (audioService.Player.HasEntryIndex((int)AudioPlayerEnum.MUSIC, ambienceName))
                {
                    audioService.Player.Fade(ambienceName);
                }
                if(screen.ScreenName == eventMusicScreenName) audioService.Player.PlayEventMusic();
            }
            else
            {
                screen.ScreenTransform.SetParent(disabledScreens, false);
                if(screen.ScreenName == eventMusicScreenName) audioService.Player.StopEventMusic();
            }
            screen.ScreenObject.SetActive(true);
        }

        /// <summary>
        /// The guards keep the reparenting and audio side effects from repeating for a screen
        /// already in the requested state.
        /// </summary>
        private void EnsureScreenEnabled(GameScreen screen)
        {
            if(!screen.IsScreenEnabled)
                SetScreenEnabled(screen, true);
        }

        private void EnsureScreenDisabled(GameScreen screen)
        {
            if(screen.IsScreenEnabled)
                SetScreenEnabled(screen, false);
        }

        /// <summary>
        /// Collects only direct children that carry a GameScreen whose OriginalScene matches;
        /// nested screens are not searched.
        /// </summary>
        void GetScreensFromScene(Scene scene, Transform parent, List<GameScreen> screens)
        {
            for (var i = 0; i < parent.childCount; ++i)
            {
                var child = parent.GetChild(i);
                var screen = child.GetComponent<GameScreen>();
                if (screen == null || screen.OriginalScene != scene)
                    continue;
                screens.Add(screen);
            }
        }

        public bool RegisterGroup(GameScreenGroup group)
        {
            // Null or an already taken group name is rejected, so the first registration of a name
            // wins.
            if (group == null || HasGroup(group.GroupName))
                return false;

            groupDict[group.GroupName] = group;
            return true;
        }

        public bool RegisterScreen(GameScreen screen, bool enable = false)
        {
            if (screen == null || HasScreen(screen))
                return false;

            // Resets position and rotation and stretches the rect over its whole parent: anchors 0
            // to 1 with zero offsets.
            screen.ScreenTransform.localPosition = new Vector3(0, 0, 0);
            screen.ScreenTransform.localRotation = Quaternion.identity;
            screen.ScreenTransform.anchorMin = Vector2.zero;
            screen.ScreenTransform.anchorMax = Vector2.one;
            screen.ScreenTransform.offsetMin = Vector2.zero;
            screen.ScreenTransform.offsetMax = Vector2.zero;
            // Add throws when the name is already taken but HasScreen was false because the screen
            // does not report this service.
            screenDict.Add(screen.ScreenName, screen);
            SetScreenEnabled(screen, enable);
            return true;
        }

        public bool DeregisterScreen(GameScreen screen, Transform newParent = null, bool enable = false)
        {
            if (screen == null || !HasScreen(screen))
                return false;
            // The Unity object check treats a destroyed parent like null and falls back to the
            // deregistered container.
            if (!newParent)
                newParent = deregisteredScreens;
            
            screen.ScreenObject.SetActive(enable);
            screen.ScreenTransform.SetParent(newParent, false);
            screenDict.Remove(screen.ScreenName);
            return true;
        }

        public int DeregisterScreensFromScene(Scene scene)
        {
            // Screens are gathered first and deregistered afterwards, so reparenting during
            // deregistration cannot shift the child indices being walked. Both shown and disabled
            // screens of the scene are covered, and the count found is returned.
            var removeScreens = new List<GameScreen>();
            foreach (var groupName in groupDict.Keys)
            {
                var groupObj = groupDict[groupName].GroupObject;
                GetScreensFromScene(scene, groupObj.transform, removeScreens);
            }
            GetScreensFromScene(scene, disabledScreens, removeScreens);

            for (var i = 0; i < removeScreens.Count; ++i)
            {
                var screen = removeScreens[i];
                screen.DeregisterScreen();
            }
            return removeScreens.Count;
        }

        public bool PushScreen(GameScreen screen)
        {
            // A hidden screen is enabled, which appends it to its group; a shown one is only moved
            // to the last sibling slot, making it the top either way.
            if (!HasScreen(screen) || !HasGroup(screen.GroupName))
                return false;

            EnsureScreenEnabled(screen);
            screen.ScreenTransform.SetAsLastSibling();
            return true;
        }

        public bool PopScreen(GameScreen screen)
        {
            // Hiding needs no group check, and a screen that is already hidden still returns true.
            if (!HasScreen(screen))
                return false;

            EnsureScreenDisabled(screen);
            return true;
        }

        public bool PopTopScreen(GameScreenGroup group)
        {
            var top = GetTopScreen(group);
            if (top == null)
                return false;
            
            EnsureScreenDisabled(top);
            return true;
        }

        public bool PopAllScreens(GameScreenGroup group)
        {
            var groupTrans = group.GroupTransform;
            // Returns false only when the group is already empty.
            if (groupTrans.childCount == 0)
                return false;

            // Hides the current top until none is left; this relies on each disable moving the top
            // child out of the group transform.
            while (PopTopScreen(group)) { }
            return true;
        }

        public bool ShowSingleScreen(GameScreen screen)
        {
            // Empties the screen's group and then pushes it, so it ends up the only screen shown
            // there; the result is that of the push.
            var group = GetGroup(screen.GroupName);
            PopAllScreens(group);
            return PushScreen(screen);
        }

        public bool SwapScreen(GameScreen from, GameScreen to)
        {
            if (!HasScreen(from) || !HasScreen(to))
                return false;

            // Both sibling indices are read before any reparenting. Example: group children A, B,
            // C with B shown as from and hidden D at index 3 of the disabled container as to. B is
            // moved out and D appended, giving A, C, D. D then takes index 1, giving A, D, C, and
            // B takes index 3 among disabled screens. When both are shown in one group, only their
            // order is swapped.
            var fromIndex = from.ScreenTransform.GetSiblingIndex();
            var toIndex = to.ScreenTransform.GetSiblingIndex();
            if (from.IsScreenEnabled && !to.IsScreenEnabled)
            {
                EnsureScreenDisabled(from);
                EnsureScreenEnabled(to);
            }
            else if (!from.IsScreenEnabled && to.IsScreenEnabled)
            {
                EnsureScreenDisabled(to);
                EnsureScreenEnabled(from);
            }
            from.ScreenTransform.SetSiblingIndex(toIndex);
            to.ScreenTransform.SetSiblingIndex(fromIndex);
            return true;
        }

        public bool PushScreen(string screen)
        {
            // Unknown names resolve to null through GetScreen before being passed on.
            var scr = GetScreen(screen);
            return PushScreen(scr);
        }

        public bool PopScreen(string screen)
        {
            var scr = GetScreen(screen);
            return PopScreen(scr);
        }

        public bool PopTopScreen(string group)
        {
            var grp = GetGroup(group);
            return PopTopScreen(grp);
        }

        public bool PopAllScreens(string group)
        {
            var grp = GetGroup(group);
            return PopAllScreens(grp);
        }

        public bool ShowSingleScreen(string screen)
        {
            var scr = GetScreen(screen);
            return ShowSingleScreen(scr);
        }

        public bool SwapScreen(string fromName, string toName)
        {
            var from = GetScreen(fromName);
            var to = GetScreen(toName);
            return SwapScreen(from, to);
        }
        
        public bool PushScreen(GameScreenEnum screen)
        {
            // Enum overloads resolve through the entry's Name, so they address the same dictionary
            // as the string overloads.
            var scr = GetScreen(screen);
            return PushScreen(scr);
        }

        public bool PopScreen(GameScreenEnum screen)
        {
            var scr = GetScreen(screen);
            return PopScreen(scr);
        }

        public bool ShowSingleScreen(GameScreenEnum screen)
        {
            var scr = GetScreen(screen);
            return ShowSingleScreen(scr);
        }

        public bool SwapScreen(GameScreenEnum from, GameScreenEnum to)
        {
            var fromObj = GetScreen(from);
            var toObj = GetScreen(to);
            return SwapScreen(fromObj, toObj);
        }
    }
}
