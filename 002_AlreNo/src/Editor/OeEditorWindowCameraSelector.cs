/*
 * Editor window holding one list of the camera entries that the bound camera part supplies.
 * Picking an entry makes it the part's current camera data. It also moves the part's camera to the
 * first corner point of that entry's volume trigger, so the view jumps to where that camera's
 * trigger begins.
 */
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collections;

namespace AlreNo.Editor
{
    class OeEditorWindowCameraSelector : OeEditorWindow
    {
        public const string NAME = "CAM_SELECTOR";

        OeEditorPartCamera _mPartCamera;
        public OeEditorWindowComponentList<OeLevelCameraData> mListCameras;

        public OeEditorWindowCameraSelector(OeEditor editor, int width, int height, OeEditorPartCamera thing)
            : base(NAME, editor, width, height)
        {
            _mBoundPart = 5;
            _mPartCamera = thing;

            _mDisableTransparency = true;

            // The list is filled from the array GetCameraArray returns here. The handler below
            // looks the entry up by the selected index in a fresh GetCameraArray call. The index
            // therefore picks the intended entry only while the part returns the entries in the
            // order the list shows them.
            mListCameras = new OeEditorWindowComponentList<OeLevelCameraData>(this, _mPartCamera.GetCameraArray(), 0, 0, 500, 200);
            mListCameras.SetActionPerformed(delegate(OeEditorWindowComponent caller)
                                                {
                                                    int index = ((OeEditorWindowComponentList<OeLevelCameraData>)caller).GetSelectedIndex();
                                                    OeLevelCameraData dat = _mPartCamera.GetCameraArray()[index];
                                                    // The chosen data is handed to the part before the
                                                    // camera is moved, so the part's current camera data
                                                    // and the camera position change together on one
                                                    // click.
                                                    _mPartCamera.SetCameraData(dat);

                                                    _mPartCamera.GetCamera().SetPosition(dat.mVolumeTrigger.mPointOne.x, dat.mVolumeTrigger.mPointOne.y);

                                                });

            AddComponent(mListCameras);

        }


        public override int GetMinimizeOrderNumber()
        {
            return 8;
        }
    }
}
