using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Camera.Logic;
using ElleLia.Core.Effects.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.Time.Logic;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Extraction.Data;
using ElleLia.VF.Extraction.Logic;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Gods.Presentation;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Movement.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using Zenject;
using static ElleLia.VF.Gods.Example.Authoring;

namespace ElleLia.VF.Gods.Example
{
    /// <summary>
    /// The host's part, as Unity does it in the game: the project with its player, the scene with its managers,
    /// installers and objects, the frame step, and the player's input.
    /// </summary>
    public class AltarGame
    {
        /// <summary>
        /// Default frame step, and the seconds per frame handed to the TimeSceneManager.
        /// </summary>
        public const float FRAME_SECONDS = 1f;
        /// <summary>
        /// Key of the farm's own register in the save file. Load reads it with the indexer, so a
        /// file without it throws KeyNotFoundException.
        /// </summary>
        private const string FARM_SAVE_ID = "farm";

        public readonly GameAssets Assets;
        public readonly ProjectContainer Project;
        public readonly GameObject PlayerObject;
        private GameObject _sacrificeItemsList;

        public AltarGame(GameAssets p_assets = null)
        {
            // With no assets given, a fresh set is made.
            Assets = p_assets ?? new GameAssets();
            PlayerObject = new GameObject("Player");
            Project = new ProjectContainer(Assets.CreateDatabases(), PlayerObject);

            // The player starts with 10 wheat and 3 honey. These are what the sacrifice list shows
            // at first.
            InventoryObjectManager inventory = new InventoryObjectManager(Project.Player);
            inventory.Add(Assets.Wheat, 10);
            inventory.Add(Assets.Honey, 3);
            // The altar hides its animator's game object while the player prays. Here that object
            // is the Hands child.
            new AnimatorObjectManager(Project.Player, Child<Animator>("Hands", PlayerObject));
            new MovementPlayerManager(Project.Player);
            new InteractionPlayerManager(Project.Player);

            BuildScene();
        }

        public SceneContainer Scene { get; private set; }
        public GameObject World { get; private set; }
        public GameObject Canvas { get; private set; }
        public PlayableDirector Director { get; private set; }

        /// <summary>
        /// Both lookups ask for a required element.
        /// </summary>
        public T Get<T>() => Scene.GetElement<T>(true);

        public T GetPlayer<T>() => Project.Player.GetElement<T>(true);

        /// <summary>
        /// The scene's managers are made first (the host's, then Zenject's; the rituals installer goes before the
        /// gods installer, so that on load the gods' saved points are set after the rituals re-apply their effects),
        /// then the happiness (so that on the hour it reads the favor after that hour's decay), the managers that load
        /// effects, run quests and achievements; then every element is initialized,
        /// then the altar station is installed.
        /// </summary>
        private void BuildScene()
        {
            Scene = new SceneContainer(Project);
            // Load rebuilds the scene through this method, so the player is pointed at each new
            // scene here.
            Project.Player.Scene = Scene;
            World = new GameObject("World");
            Canvas = new GameObject("Canvas", typeof(RectTransform));
            GameObject cameraObject = Node("Main Camera", World, typeof(Camera));
            // Tagged so Unity's Camera.main finds it.
            cameraObject.tag = "MainCamera";

            new SaveSceneManager(Scene);
            new TimeSceneManager(Scene, FRAME_SECONDS);
            new DateTimeSceneManager(Scene, Assets.DateTimeConfig, Assets.DateTimeSave);
            new SceneAudioManager(Scene);
            new CameraSceneManager(Scene, cameraObject.GetComponent<Camera>());
            new NotificationSceneManager(Scene);
            new SettlersSceneManager(Scene, "Ada", "Bran", "Cora");
            new InputSceneManager(Scene, new Dictionary<string, string> { { "ClosePanel", "Escape" }, { "Interact", "E" } });
            new InteractionSceneManager(Scene);

            DiContainer diContainer = new DiContainer();
            // Bound before the installers run, so their bindings can take the scene.
            diContainer.Bind<ElleLia.Core.Architecture.Data.ISceneContainer>().FromInstance(Scene);
            diContainer.Install(Assets.RitualsInstaller);
            diContainer.Install(Assets.GodsInstaller);
            diContainer.ResolveRoots();

            new HappinessSceneManager(Scene, Assets.HappinessConfig);
            new EffectsSceneManager(Scene, Assets.EffectsSave);
            new QuestsSceneManager(Scene, Assets.Quests, Assets.QuestsSave);
            new AchievementsSceneManager(Scene, new[] { Assets.DevoutAchievement, Assets.BelovedAchievement }, Assets.AchievementsSave);
            new UiSceneManager(Scene, SceneUi.Build(Canvas, Assets));
            // The list is made before the elements initialize and is filled at once. Frame
            // refreshes it afterwards.
            _sacrificeItemsList = Node("Sacrifice_Items", Canvas);
            UpdateSacrificeItems();

            Scene.InitializeElements();
            ObjectInstaller.InstallObjects(BuildAltarStation(), Scene);
            // Leaves the player with nothing selected.
            GetPlayer<InteractionPlayerManager>().Select(null);
        }

        private GameObject BuildAltarStation()
        {
            GameObject station = Node("Altar_Station", World, typeof(ObjectInstaller));
            Director = Add<PlayableDirector>(station);

            GameObject altar = new GameObject("Altar", typeof(ObjectInstaller));
            // Kept inactive; it is only handed to the blueprint as its functional object prefab.
            altar.SetActive(false);
            Add<AltarObjectInstaller>(altar, ("_data", Set(new AltarData(), ("_interactionDefinition", Assets.InteractionsDatabase.GetElementByID(GameAssets.ALTAR_INTERACTION_ID)),
                ("_altarName", GameAssets.Text("Altar of the Gods")), ("interactionText", GameAssets.Text("Pray")), ("_godDefinition", Assets.Sun),
                ("_sacrificesData", new List<Data.AltarRitualData> { Assets.AltarRitual(Assets.SunSacrifice), Assets.AltarRitual(Assets.HarvestSacrifice) }),
                ("_ritualsData", new[] { Assets.SunBlessing, Assets.SunEclipse, Assets.HarvestRain, Assets.HarvestFeast }.Select(Assets.AltarRitual).ToList()))));

            // Two roots. The station shows the blueprint only once both are extracted.
            for (int i = 1; i <= 2; i++)
            {
                GameObject roots = Node($"Roots_{i}", station, typeof(ObjectInstaller));
                ExtractionStageObject stage = Set(new ExtractionStageObject(), ("_object", Node($"Roots_{i}_Model", roots)));
                Add<AltarRootsInteractableInstaller>(roots, ("_config", Assets.RootsConfig), ("_stagesObjects", new List<ExtractionStageObject> { stage }));
            }

            GameObject blueprint = Node("Altar_Blueprint", station, typeof(ObjectInstaller));
            Add<ConstructionInstaller>(blueprint, ("_functionalObjectPrefab", altar));
            Add<AltarConstructionImplementerInstaller>(blueprint, ("_playableDirector", Director));
            // The station installer takes the blueprint so it can keep it hidden until the roots
            // are out.
            Add<AltarStationConstructionObjectInstaller>(station, ("_altarBlueprintInstaller", blueprint.GetComponent<ObjectInstaller>()));
            return station;
        }

        /// <summary>One frame of the game: time, timers, panels, tweens and the director move on.</summary>
        public void Frame(float p_deltaTime = FRAME_SECONDS)
        {
            Director.Tick(p_deltaTime);
            Get<DateTimeSceneManager>().Update(p_deltaTime);
            Get<TimeSceneManager>().Update(p_deltaTime);
            Get<UiSceneManager>().Update();
            DOTween.ManualUpdate(p_deltaTime);
            // Refreshed last, so the list shows the inventory as it stands after this frame.
            UpdateSacrificeItems();
        }

        /// <summary>The game's list of items to sacrifice: a counter for each item the player holds, up to the amount held.</summary>
        private void UpdateSacrificeItems()
        {
            // One element per item scheme, made the first time the scheme is seen and reused
            // after. An item at zero stays listed but disabled.
            foreach (KeyValuePair<ItemSchemeSO, int> item in GetPlayer<InventoryObjectManager>().Items)
            {
                SacrificeItemListElementRef element = _sacrificeItemsList.GetComponentsInChildren<SacrificeItemListElementRef>().FirstOrDefault(p_element => p_element.Item.Scheme == item.Key)
                    ?? SceneUi.SacrificeItem(_sacrificeItemsList, item.Key.Data.LocalizedName.GetLocalizedString());

                element.UpdateValues(new Item(item.Key), item.Value);
                if (item.Value > 0)
                {
                    element.Enable();
                }
                else
                {
                    element.Disable();
                }
            }
        }

        /// <summary>Runs frames until <paramref name="p_minutes"/> game minutes have passed.</summary>
        public void Wait(int p_minutes)
        {
            for (int i = 0; i < p_minutes; i++)
            {
                // Each frame passes exactly one game minute, so Wait(60) runs 60 frames for one
                // game hour.
                Frame(Assets.DateTimeConfig.RealSecondsPerGameMinute);
            }
        }

        /// <summary>The module's registers, and the farm's, which the game saves: the roots that are out, whether the altar is built, the player's items.</summary>
        public Dictionary<string, SaveRegister> Save()
        {
            Dictionary<string, SaveRegister> saveFile = Get<SaveSceneManager>().Save();
            SaveRegister farm = new SaveRegister(FARM_SAVE_ID);
            // Register 0: names of the extracted roots. Inactive objects are searched too.
            farm.SetValue(0u, World.GetComponentsInChildren<ObjectInstaller>(true)
                .Where(p_installer => p_installer.ObjectContainer?.GetElement<ExtractionInteractableManager>()?.IsExtracted == true)
                .Select(p_installer => p_installer.name).ToArray());
            // Register 1: the altar is built exactly when an altar is registered with the rituals
            // manager.
            farm.SetValue(1u, Get<RitualsSceneManager>().AltarObjectManagers.Count > 0);
            // Register 2: a copy of the items, so later changes to the inventory do not reach the
            // saved value.
            farm.SetValue(2u, new Dictionary<ItemSchemeSO, int>(GetPlayer<InventoryObjectManager>().Items));
            saveFile[FARM_SAVE_ID] = farm;
            return saveFile;
        }

        /// <summary>
        /// Tears the scene down, sets the player's items back and builds the scene afresh; brings the station to its
        /// saved state through the player's own actions; only then loads the module's registers, so that the built
        /// altar's start favor points do not add to the loaded points.
        /// </summary>
        public void Load(Dictionary<string, SaveRegister> p_saveFile)
        {
            // Object containers are disposed before the scene. Unity's Destroy below only takes
            // effect at the end of the frame.
            foreach (ObjectInstaller installer in World.GetComponentsInChildren<ObjectInstaller>(true).Where(p_installer => p_installer.ObjectContainer != null))
            {
                ((ObjectContainer)installer.ObjectContainer).DisposeElements();
            }

            Scene.DisposeElements();
            UnityEngine.Object.Destroy(World);
            UnityEngine.Object.Destroy(Canvas);
            SaveRegister farm = p_saveFile[FARM_SAVE_ID];
            InventoryObjectManager inventory = GetPlayer<InventoryObjectManager>();
            // The keys are copied first, because Remove changes the dictionary being walked.
            foreach (ItemSchemeSO item in inventory.Items.Keys.ToArray())
            {
                inventory.Remove(item, null, inventory.GetItemAmount(item));
            }

            foreach (KeyValuePair<ItemSchemeSO, int> item in farm.GetValue<Dictionary<ItemSchemeSO, int>>(2u))
            {
                inventory.Add(item.Key, item.Value);
            }

            BuildScene();
            // Each saved root is extracted again by name, just as the player would do it.
            foreach (string root in farm.GetValue<string[]>(0u))
            {
                Look(root);
                Interact();
            }

            if (farm.GetValue<bool>(1u))
            {
                // Interacting with the opened blueprint builds the altar.
                Look("Altar_Blueprint");
                Interact();
            }

            // Drops the selection the replay left behind.
            GetPlayer<InteractionPlayerManager>().Select(null);
            Get<SaveSceneManager>().Load(p_saveFile);
        }

        /// <summary>The interactable of the world whose object is named so, or else whose name holds the text, ignoring case.</summary>
        public IInteractableObjectManager FindInteractable(string p_name)
        {
            // Underscores count as spaces on both sides and "(Clone)" is ignored. Only active
            // objects are searched. Exact names sort first: "Altar" matches "Altar", "Altar
            // Station" and "Altar Blueprint", and picks "Altar".
            string name = p_name.Replace('_', ' ');
            return World.GetComponentsInChildren<ObjectInstaller>()
                .Select(p_installer => (Installer: p_installer, Name: p_installer.name.Replace("(Clone)", "").Replace('_', ' ')))
                .Where(p_object => p_object.Name.Contains(name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(p_object => string.Equals(p_object.Name, name, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .Select(p_object => p_object.Installer.ObjectContainer?.GetElement<IInteractableObjectManager>())
                .FirstOrDefault(p_interactable => p_interactable != null);
        }

        public bool Look(string p_name)
        {
            IInteractableObjectManager interactable = FindInteractable(p_name);
            // The selection changes even when nothing is found; it is then cleared.
            GetPlayer<InteractionPlayerManager>().Select(interactable);
            return interactable != null;
        }

        public bool Interact() => GetPlayer<InteractionPlayerManager>().Interact();

        public bool PressKey(string p_key) => Get<InputSceneManager>().PressKey(p_key);

        /// <summary>
        /// The UI objects the player can reach: active, and under no canvas group that is hidden or blocks no
        /// raycasts, whose name, shown text or icon is the given one, ignoring case. The pointer goes to the last
        /// one that handles it, the innermost of nested ones.
        /// </summary>
        public IEnumerable<GameObject> FindUi(string p_name)
        {
            return Visible(Canvas).Where(p_object => Shows(p_object, p_name));
        }

        public bool Click(string p_name) => Pointer<IPointerClickHandler>(p_name, p_handler => p_handler.OnPointerClick(new PointerEventData()));

        public bool PointAt(string p_name) => Pointer<IPointerEnterHandler>(p_name, p_handler => p_handler.OnPointerEnter(new PointerEventData()));

        public bool PointAway(string p_name) => Pointer<IPointerExitHandler>(p_name, p_handler => p_handler.OnPointerExit(new PointerEventData()));

        public static IEnumerable<GameObject> Visible(GameObject p_root)
        {
            CanvasGroup group = p_root.GetComponent<CanvasGroup>();
            // An inactive object, or a group that is transparent or blocks no raycasts, cuts off
            // its whole subtree.
            if (!p_root.activeSelf || (group != null && (group.alpha <= 0f || !group.blocksRaycasts)))
            {
                yield break;
            }

            yield return p_root;
            for (int i = 0; i < p_root.transform.childCount; i++)
            {
                foreach (GameObject child in Visible(p_root.transform.GetChild(i).gameObject))
                {
                    yield return child;
                }
            }
        }

        private bool Pointer<THandler>(string p_name, Action<THandler> p_send)
        {
            // The walk lists parents before their children, so the last match is the innermost or
            // latest one.
            GameObject target = FindUi(p_name).Where(p_object => p_object.GetComponent<THandler>() != null).LastOrDefault();
            if (target == null)
            {
                return false;
            }

            // Every handler on the chosen object gets the event.
            foreach (THandler handler in target.GetComponents<THandler>())
            {
                p_send(handler);
            }

            return true;
        }

        private static bool Shows(GameObject p_object, string p_name)
        {
            if (string.Equals(p_object.name, p_name, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return p_object.GetComponentsInChildren<TextMeshProUGUI>().Any(p_text => string.Equals(StripTags(p_text.text), p_name, StringComparison.OrdinalIgnoreCase))
                || p_object.GetComponentsInChildren<Image>().Any(p_image => string.Equals(p_image.sprite?.name, p_name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A null text counts as empty. Tags are removed, e.g. "&lt;b&gt;Pray&lt;/b&gt;" becomes
        /// "Pray", and the result is trimmed.
        /// </summary>
        public static string StripTags(string p_text) => System.Text.RegularExpressions.Regex.Replace(p_text ?? "", "<[^>]*>", "").Trim();
    }
}
