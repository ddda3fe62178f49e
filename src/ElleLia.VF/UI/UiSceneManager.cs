/*
 * All panels are kept in one flat list, with a parent before its children, each under its view's
 * object name, and GetPanel looks them up by type and name. A parent controller reaches its
 * children only through the sub-panel dictionary passed at construction, which is filled after the
 * controller is made. DisposeElement disposes every panel, active or not.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.UI
{
    /// <summary>Makes the scene's panels from their views, starts them, and updates the active ones each frame.</summary>
    public class UiSceneManager : LogicManager<ISceneContainer>, IUiSceneManager, IInitializeElement, IDisposeElement
    {
        private readonly PanelView[] _views;
        private readonly List<(string Name, PanelController Panel)> _panels = new();

        public UiSceneManager(ISceneContainer p_container, params PanelView[] p_views) : base(p_container)
        {
            _views = p_views;
        }

        public void InitializeElement()
        {
            foreach (PanelView view in _views)
            {
                CreatePanel(view, null);
            }

            // Starting runs only after every panel exists, so each parent's sub-panel dictionary
            // is already full when OnStart is called.
            foreach ((_, PanelController panel) in _panels.ToArray())
            {
                panel.OnStart();
            }
        }

        public void DisposeElement()
        {
            foreach ((_, PanelController panel) in _panels)
            {
                panel.OnDispose();
            }
        }

        public T GetPanel<T>(string p_name) where T : PanelController
        {
            // A null or empty name gives the first panel of type T in creation order; if nothing
            // matches, the result is null.
            return _panels.Where(p_panel => p_panel.Panel is T && (string.IsNullOrEmpty(p_name) || p_panel.Name == p_name))
                .Select(p_panel => (T)p_panel.Panel).FirstOrDefault();
        }

        /// <summary>The host's frame step.</summary>
        public void Update()
        {
            foreach ((_, PanelController panel) in _panels.ToArray())
            {
                if (panel.IsActive)
                {
                    panel.OnUpdate();
                }
            }
        }

        private PanelController CreatePanel(PanelView p_view, PanelController p_parent)
        {
            // Empty when the controller is built; it is filled as the children are made below.
            Dictionary<string, PanelController> subPanels = new Dictionary<string, PanelController>();
            PanelControllerBaseData baseData = new PanelControllerBaseData
            {
                SceneContainer = Container,
                PanelReferences = p_view.References,
                SubPanels = subPanels,
                Tooltips = p_view.Tooltips.ToDictionary(p_tooltip => p_tooltip.gameObject.name),
                ParentPanel = p_parent
            };

            PanelController panel = p_view.Scheme.CreatePanelController(ref baseData);
            // Every panel starts invisible and does not block raycasts; showing a panel is its
            // controller's job.
            p_view.References.CanvasGroup.alpha = 0f;
            p_view.References.CanvasGroup.blocksRaycasts = false;
            _panels.Add((p_view.gameObject.name, panel));

            foreach (PanelView subView in p_view.SubPanels)
            {
                subPanels[subView.gameObject.name] = CreatePanel(subView, panel);
            }

            return panel;
        }
    }
}
