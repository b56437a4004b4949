/*
 * Editor window that lists the prop manager's props. On a selection it tells the bound prop part
 * which prop is current by passing the selected index.
 */
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.LevelData;

namespace AlreNo.Editor
{
    class OeEditorWindowPropSelector : OeEditorWindow
    {
        public const int WIDTH = 500;
        public const int HEIGHT = 600;

        public const string NAME = "PROP_SELECTOR";

        OeEditorPartProp _mProps;

        public OeEditorWindowPropSelector(OeEditor editor, OeEditorPartProp thing)
            : base(NAME, editor, WIDTH, HEIGHT)
        {
            _mBoundPart = 3;
            _mProps = thing;

            _mDisableTransparency = true;

            // The list shows the manager's prop array directly and fills the whole window.
            OeEditorWindowComponentList<OeProp> list = new OeEditorWindowComponentList<OeProp>(this, OePropManager.Instance().GetPropArray(), 0, 0, WIDTH, HEIGHT);
            list.SetActionPerformed(delegate(OeEditorWindowComponent caller)
                                    {
                                        // Only the selected index is passed, not the prop object,
                                        // so SetCurrentProp must read it against the same ordering
                                        // the list shows.
                                        _mProps.SetCurrentProp(((OeEditorWindowComponentList<OeProp>)caller).GetSelectedIndex());
                                    });

            AddComponent(list);

        }

        public override int GetMinimizeOrderNumber()
        {
            return 7;
        }
    }
}
