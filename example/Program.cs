/*
 * Drives an AltarGame from standard input. Run turns each non-blank line that does not start with
 * '#' into one game call, and Main then prints the reply, the notifications and sound posts added
 * since the previous line, and the state entries that differ from the last snapshot. Snapshot
 * flattens time, favor, rituals, effects, inventory, player, objects, quests, achievements, panels
 * and the visible UI tree into key and value strings, and Print compares two such dictionaries.
 * The last save lives in a local of Main passed to Run by ref, and a load or a state command
 * clears the remembered state so that everything prints again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AK.Wwise;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Effects.Logic;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Movement.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Gods.Example
{
    /// <summary>Reads the player's actions, one a line, and prints what each one changed.</summary>
    public static class Program
    {
        private const string HELP = "actions: look <object> | interact [<object>] | extract <root> | build | escape | press <key> | click <name or text> | "
            + "point <name or text> | point away <name or text> | wait <minutes> | search <ritual config> | save | load | state | help";

        /// <summary>
        /// These match the node names SceneUi.Build gives the three top-level panels and the altar
        /// panel's two sub-panels.
        /// </summary>
        private static readonly string[] PANELS = { "HUD", "Interaction_Prompt", "Altar_Panel", "Selection (SubPanel)", "Gods_List (SubPanel)" };

        public static void Main()
        {
            AltarGame game = new AltarGame();
            Dictionary<string, SaveRegister> saveFile = null;
            // state holds the last printed snapshot, notifications the number of notifications
            // already shown, and posts the number of posts already shown for each sound event;
            // each pass prints only what lies past these.
            Dictionary<string, string> state = Snapshot(game);
            int notifications = 0;
            Dictionary<Event, int> posts = Sounds(game).ToDictionary(p_sound => p_sound, p_sound => 0);

            Console.WriteLine("The altar station stands in the farm. " + HELP);
            // Comparing against an empty dictionary prints every entry of the first snapshot.
            Print(new Dictionary<string, string>(), state);

            for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                line = line.Trim();
                // Blank and '#' lines are dropped before Run, which relies on the line having at
                // least one word.
                if (line.Length == 0 || line.StartsWith('#'))
                {
                    continue;
                }

                Console.WriteLine("> " + line);
                string answer = Run(game, line, ref saveFile, out bool showAll);
                if (answer != null)
                {
                    Console.WriteLine("  " + answer);
                }

                // After a load or a state command, the remembered state and notification count
                // start over, so every entry and every notification the scene holds prints again.
                if (showAll)
                {
                    state = new Dictionary<string, string>();
                    notifications = 0;
                }

                // Printed is read as a growing list: the entries past the last count are the ones
                // new since the previous line.
                foreach (DefaultNotification notification in game.Get<NotificationSceneManager>().Printed.Skip(notifications))
                {
                    Console.WriteLine($"  notification: {notification.Text}");
                }
                notifications = game.Get<NotificationSceneManager>().Printed.Count;

                // Skipping past the count seen last time shows only new posts; for example, 3 seen
                // before and 5 now prints the last two.
                foreach (Event sound in Sounds(game))
                {
                    foreach (GameObject target in sound.Posts.Skip(posts[sound]))
                    {
                        Console.WriteLine($"  sound posted: {sound.Name} on {target.name}");
                    }
                    posts[sound] = sound.Posts.Count;
                }

                Dictionary<string, string> newState = Snapshot(game);
                Print(state, newState);
                state = newState;
            }
        }

        /// <summary>
        /// Turns one line into at most one game call and returns the reply to print, or null when
        /// there is nothing to say. p_saveFile survives across lines through ref, and p_showAll
        /// asks Main to reprint the full state.
        /// </summary>
        private static string Run(AltarGame p_game, string p_line, ref Dictionary<string, SaveRegister> p_saveFile, out bool p_showAll)
        {
            p_showAll = false;
            // Splits once at the first space, so "look at the altar" gives verb "look" and rest
            // "at the altar"; only the verb is lower-cased.
            string[] words = p_line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1].Trim() : "";
            // A leading "at " or "with " is dropped, so "look at Altar" and "interact with Altar"
            // both target "Altar"; press, click and point away read rest instead.
            string target = rest.StartsWith("at ") ? rest.Substring(3) : rest.StartsWith("with ") ? rest.Substring(5) : rest;

            switch (verb)
            {
                case "look":
                    return p_game.Look(target) ? null : $"There is nothing called \"{target}\" to look at.";
                case "interact":
                case "extract":
                case "build":
                    // build always targets "blueprint", whatever follows the verb.
                    if (verb == "build")
                    {
                        target = "blueprint";
                    }
                    // A named target is looked at first, and a failed Look returns before
                    // Interact; with no name, Interact is called without a Look.
                    if (target.Length > 0 && !p_game.Look(target))
                    {
                        return $"There is nothing called \"{target}\" to interact with.";
                    }
                    return p_game.Interact() ? null : "Nothing happens.";
                case "escape":
                    return p_game.PressKey("Escape") ? null : "Escape does nothing now.";
                case "press":
                    return p_game.PressKey(rest) ? null : $"{rest} does nothing now.";
                case "click":
                    return p_game.Click(rest) ? null : $"There is no \"{rest}\" to click.";
                case "point":
                    if (rest.StartsWith("away"))
                    {
                        // For "point away from Altar" the rest is "away from Altar"; dropping
                        // "away", trimming and dropping "from " leaves "Altar".
                        string away = rest.Substring(4).Trim();
                        away = away.StartsWith("from ") ? away.Substring(5) : away;
                        return p_game.PointAway(away) ? null : $"There is no \"{away}\" to point away from.";
                    }
                    return p_game.PointAt(target) ? null : $"There is no \"{target}\" to point at.";
                case "wait":
                    // Only the first word has to parse, so "wait 60 minutes" waits 60; negative or
                    // non-numeric values get a usage reply.
                    if (!int.TryParse(rest.Split(' ')[0], out int minutes) || minutes < 0)
                    {
                        return "Wait how many minutes? e.g. \"wait 60\".";
                    }
                    p_game.Wait(minutes);
                    return null;
                case "search":
                    // Lists each ritual config whose IsMatch accepts rest, showing its asset name
                    // and its ElementID in hex.
                    string[] found = p_game.Assets.RitualsDatabase.Elements.Where(p_ritual => p_ritual.IsMatch(rest)).Select(p_ritual => $"{p_ritual.name} ({p_ritual.ElementID.ToHex()})").ToArray();
                    return found.Length == 0 ? $"No ritual config matches \"{rest}\"." : "Ritual configs found: " + string.Join(", ", found);
                case "save":
                    // The save file is held only in Main's local through the ref, so load restores
                    // the most recent save of this run.
                    p_saveFile = p_game.Save();
                    return "Saved.";
                case "load":
                    // A load before any save has nothing to restore; after a load, p_showAll makes
                    // Main print the whole state of the rebuilt scene.
                    if (p_saveFile == null)
                    {
                        return "Nothing is saved yet.";
                    }
                    p_game.Load(p_saveFile);
                    p_showAll = true;
                    return "Loaded into a freshly built scene.";
                case "state":
                    p_showAll = true;
                    return null;
                case "help":
                    return HELP;
                default:
                    return $"I can't use \"{p_line}\". {HELP}";
            }
        }

        /// <summary>
        /// Main's posts dictionary is keyed by these same event instances: three shared sounds and
        /// each god's offering sound.
        /// </summary>
        private static IEnumerable<Event> Sounds(AltarGame p_game)
        {
            GameAssets assets = p_game.Assets;
            return new[] { assets.RitualEndSfx, assets.SelectSfx, assets.PerformSfx, assets.Sun.RitualOrSacrificeSfx, assets.Harvest.RitualOrSacrificeSfx };
        }

        /// <summary>
        /// Prints the keys that are new or whose value changed, then the keys that vanished as "-";
        /// vanished "ui " keys are left out, because hidden UI simply drops its entries.
        /// </summary>
        private static void Print(Dictionary<string, string> p_old, Dictionary<string, string> p_new)
        {
            foreach (KeyValuePair<string, string> entry in p_new.Where(p_entry => !p_old.TryGetValue(p_entry.Key, out string value) || value != p_entry.Value))
            {
                Console.WriteLine($"  {entry.Key}: {entry.Value}");
            }

            foreach (string key in p_old.Keys.Where(p_key => !p_new.ContainsKey(p_key) && !p_key.StartsWith("ui ")))
            {
                Console.WriteLine($"  {key}: -");
            }
        }

        /// <summary>
        /// Snapshots are compared key by key, so each key has to name the same thing every time it
        /// is built.
        /// </summary>
        private static Dictionary<string, string> Snapshot(AltarGame p_game)
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            ulong minutes = p_game.Get<IDateTimeSceneManager>().Day.TotalGameMinutes;
            // Total game minutes become a day counted from 1 plus a clock time, e.g. minute 90
            // reads "day 1, 01:30" when a day is longer than 90 minutes.
            state["time"] = $"day {minutes / GameDay.MINUTES_PER_DAY + 1}, {minutes % GameDay.MINUTES_PER_DAY / 60:00}:{minutes % 60:00}";

            IGodsSceneManager gods = p_game.Get<IGodsSceneManager>();
            foreach (GodDefinitionSO god in p_game.Assets.GodsDatabase.Elements)
            {
                // Each god's favor is shown next to the total from the parameterless
                // GetFavorPoints.
                state[$"favor {god.Name}"] = $"{gods.GetFavorPoints(god)} (all gods {gods.GetFavorPoints()})";
            }

            state["happiness"] = p_game.Get<HappinessSceneManager>().Happiness.ToString();

            foreach (KeyValuePair<RituralConfigSO, RitualData> ritual in p_game.Get<IRitualsSceneManager>().ActiveRitualsEffectsWithEndMinute)
            {
                // Remaining minutes stop at zero: an end minute of 600 read at minute 650 shows "0
                // minutes left" rather than a negative or wrapped number.
                state[$"active ritual {ritual.Key.Name}"] = $"for {ritual.Value.God.Name}, {ritual.Value.EndMinute - Math.Min(minutes, ritual.Value.EndMinute)} minutes left";
            }

            foreach ((EffectDefinitionSO definition, IEffectData data) in p_game.Get<EffectsSceneManager>().GetEffects(p_game.Project.Player))
            {
                // Shows the first progress condition's value; an effect without one shows 0.00,
                // the default that FirstOrDefault returns.
                float progress = data.Conditions.OfType<IProgressCondition>().Select(p_condition => p_condition.Progress).FirstOrDefault();
                state[$"player effect {definition.name}"] = $"progress {progress:0.00}";
            }

            foreach (KeyValuePair<Items.Data.ItemSchemeSO, int> item in p_game.GetPlayer<InventoryObjectManager>().Items)
            {
                state[$"inventory {item.Key.Data.LocalizedName.GetLocalizedString()}"] = item.Value.ToString();
            }

            state["player"] = (p_game.GetPlayer<MovementPlayerManager>().IsFrozen ? "frozen" : "free")
                + (p_game.GetPlayer<IAnimatorObjectManager>().Animator.gameObject.activeSelf ? ", hands shown" : ", hands hidden")
                + (Cursor.visible ? ", cursor free" : ", cursor locked");
            state["looking at"] = p_game.GetPlayer<InteractionPlayerManager>().Selected?.InteractableName ?? "nothing";

            // GetComponentsInChildren(true) includes inactive installers, so hidden objects still
            // appear as "hidden"; installers with no ObjectContainer are left out.
            foreach (ObjectInstaller installer in p_game.World.GetComponentsInChildren<ObjectInstaller>(true).Where(p_installer => p_installer.ObjectContainer != null))
            {
                state[$"object {installer.name}"] = (installer.gameObject.activeInHierarchy ? "shown" : "hidden") + (installer.ObjectContainer.IsEnabled ? ", enabled" : ", disabled");
            }

            foreach (Quest quest in p_game.Get<QuestsSceneManager>().Quests)
            {
                // An open quest shows the objective text of its current node.
                state[$"quest {quest.Name}"] = quest.IsCompleted ? "completed" : quest.CurrentNode.GetObjectiveText();
            }

            foreach (ScriptableObject achievement in p_game.Get<AchievementsSceneManager>().Unlocked)
            {
                state[$"achievement {achievement.name}"] = "unlocked";
            }

            foreach (string panel in PANELS)
            {
                state[$"panel {panel}"] = p_game.Get<UiSceneManager>().GetPanel<PanelController>(panel).IsActive ? "shown" : "hidden";
            }

            // Each direct child of the canvas starts a "ui " path, e.g. "ui HUD".
            for (int i = 0; i < p_game.Canvas.transform.childCount; i++)
            {
                GameObject panel = p_game.Canvas.transform.GetChild(i).gameObject;
                AddUi(panel, "ui " + panel.name, state);
            }
            return state;
        }

        /// <summary>
        /// Walks one UI object and its active children depth-first, writing text, image and button
        /// entries under a slash-separated path.
        /// </summary>
        private static void AddUi(GameObject p_object, string p_path, Dictionary<string, string> p_state)
        {
            CanvasGroup group = p_object.GetComponent<CanvasGroup>();
            // An inactive object, or one whose CanvasGroup alpha is 0 or less, is skipped together
            // with its whole subtree, so faded panels leave no entries.
            if (!p_object.activeSelf || (group != null && group.alpha <= 0f))
            {
                return;
            }

            TextMeshProUGUI text = p_object.GetComponent<TextMeshProUGUI>();
            Image image = p_object.GetComponent<Image>();
            Button button = p_object.GetComponent<Button>();

            if (!string.IsNullOrEmpty(text?.text))
            {
                p_state[p_path] = $"\"{text.text}\"";
            }

            // Images are listed only when they have a sprite or a partial fill; for example, a bar
            // filled to 0.4 with no sprite gives "none, fill 0.40".
            if (image != null && (image.sprite != null || image.fillAmount < 1f))
            {
                p_state[p_path + " (image)"] = (image.sprite?.name ?? "none") + (image.fillAmount < 1f ? $", fill {image.fillAmount:0.00}" : "");
            }

            if (button != null)
            {
                p_state[p_path + " (button)"] = button.interactable ? "enabled" : "disabled";
            }

            // Counts active siblings by name: the first keeps its plain name and later ones get
            // #2, #3.
            Dictionary<string, int> names = new Dictionary<string, int>();
            for (int i = 0; i < p_object.transform.childCount; i++)
            {
                GameObject child = p_object.transform.GetChild(i).gameObject;
                if (!child.activeSelf)
                {
                    continue;
                }

                // Dropping "(Clone)" lets copies made from a template share its name, so they get
                // numbered instead.
                string name = child.name.Replace("(Clone)", "");
                names[name] = names.TryGetValue(name, out int count) ? count + 1 : 1;
                // A child holding its own PanelView restarts the path as "ui <name>", so
                // sub-panels appear as their own roots rather than under their parent.
                AddUi(child, child.GetComponent<PanelView>() != null ? "ui " + name : $"{p_path}/{name}{(names[name] > 1 ? "#" + names[name] : "")}", p_state);
            }
        }
    }
}
