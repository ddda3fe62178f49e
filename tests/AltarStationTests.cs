/*
 * Checks the altar station's build order. The blueprint stays inactive, with its container
 * disabled, until every root is extracted; then it appears, and building it adds one altar
 * manager. The second test assembles a station from nodes by hand and installs it. It checks that
 * the blueprint is still shown when the root's manager is made and is hidden only afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Extraction.Data;
using ElleLia.VF.Gods.Example;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;
using Xunit;
using static ElleLia.VF.Gods.Example.Authoring;

namespace ElleLia.VF.Gods.Tests
{
    public class AltarStationTests
    {
        [Fact]
        public void The_altar_blueprint_appears_and_can_be_built_once_the_last_root_is_extracted()
        {
            AltarGame game = new AltarGame();
            // The true argument includes inactive objects, since the blueprint starts inactive.
            ObjectInstaller blueprint = game.World.GetComponentsInChildren<ObjectInstaller>(true).Single(p_installer => p_installer.name == "Altar_Blueprint");
            Assert.False(blueprint.gameObject.activeSelf || blueprint.ObjectContainer.IsEnabled);

            Assert.Equal("Pull out the roots", game.FindInteractable("Roots_1").InteractableName);
            Assert.True(game.Look("Roots_1") && game.Interact());
            // A second interaction with the same root is refused.
            Assert.False(game.Interact());
            Assert.False(blueprint.gameObject.activeSelf || blueprint.ObjectContainer.IsEnabled);
            Assert.True(game.Look("Roots_2") && game.Interact());
            Assert.True(blueprint.gameObject.activeSelf && blueprint.ObjectContainer.IsEnabled);

            Assert.True(game.Look("Altar_Blueprint") && game.Interact());
            Assert.Single(game.Get<RitualsSceneManager>().AltarObjectManagers);
        }

        [Fact]
        public void The_station_hides_the_blueprint_only_once_a_root_installed_after_it_has_made_its_manager()
        {
            AltarGame game = new AltarGame();
            GameObject station = Node("Station", null, typeof(ObjectInstaller));
            GameObject roots = Node("Roots", station, typeof(ObjectInstaller));
            AltarRootsInteractableInstaller rootsInstaller = Add<AltarRootsInteractableInstaller>(roots, ("_config", game.Assets.RootsConfig),
                ("_stagesObjects", new List<ExtractionStageObject> { Set(new ExtractionStageObject(), ("_object", Node("Model", roots))) }));
            GameObject blueprint = Node("Blueprint", station, typeof(ObjectInstaller));
            Add<AltarStationConstructionObjectInstaller>(station, ("_altarBlueprintInstaller", blueprint.GetComponent<ObjectInstaller>()));
            bool shownWhenRootMade = false;
            rootsInstaller.OnInitialize += () => shownWhenRootMade = blueprint.activeSelf;

            ObjectInstaller.InstallObjects(station, game.Scene);
            Assert.True(shownWhenRootMade);
            Assert.False(blueprint.activeSelf);

            // The root's manager is selected directly instead of through Look.
            game.GetPlayer<InteractionPlayerManager>().Select(rootsInstaller.Manager);
            Assert.True(game.Interact());
            // Extracting the only root shows the blueprint again.
            Assert.True(blueprint.activeSelf);
        }
    }
}
