/*
 * Side panel that edits one OeLevelCameraData. Load clears the panel and, for non-null data,
 * builds checkboxes and text boxes whose closures capture that data object. Each pre-update
 * callback copies a field into its control, and each action callback writes the control's value
 * back into the same object. The closures keep editing that object until Load is called again.
 * Null data leaves the panel empty. The form ends with four text boxes bound to entries 0 to 3 of
 * mStringData, built through AddCameraData and AddCameraDataHelper.
 */
using AlreNo.LevelData;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    class OeEditorWindowCameraData : OeEditorWindow
    {
        public const string NAME = "CAMERA_DATA";

        public OeEditorWindowCameraData(OeEditor editor) : base("CAMERA_DATA", editor, 200, 960)
        {
            // Anchored to the left, with transparency disabled. The 960 height fits the last row
            // added at y 870.
            _mBoundPart = OeBoundParts.LEFT;
            _mDisableTransparency = true;
        }

        public override int GetMinimizeOrderNumber()
        {
            return 7;
        }

        /// <summary>
        /// Stacks amount rows 50 pixels apart, starting at beginY. With beginY 720, i = 3 gives y
        /// 870, so the label is at 870 and its box at 890.
        /// </summary>
        public void AddCameraData(OeLevelCameraData data, int beginX, int beginY, int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                int y = beginY + (i * 50);

                // Passing i as an argument gives each helper call its own number. The closures
                // inside therefore do not all see the loop's final value.
                AddCameraDataHelper(data, beginX, y, i);
            }
        }

        /// <summary>
        /// Adds a label, whose text comes from OeConfigFile.GetEditorCameraData(number), and a text
        /// box bound to data.mStringData[number]. Number must be a valid index into mStringData for
        /// both callbacks to work.
        /// </summary>
        public void AddCameraDataHelper(OeLevelCameraData data, int x, int y, int number)
        {
            AddComponent(new OeEditorWindowComponentLabel(this, OeConfigFile.GetEditorCameraData(number), x, y));
            OeEditorWindowComponentTextBox textBox = new OeEditorWindowComponentTextBox(this, x, y + 20, 175, 25);
            textBox.SetPreUpdate((caller) =>
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(data.mStringData[number]);
            }
            );
            textBox.SetActionPerformed((caller) =>
            {
                // The text is stored as typed, with no parsing or case change.
                data.mStringData[number] = ((OeEditorWindowComponentTextBox)caller).GetString();
            }
            );
            AddComponent(textBox);
        }

        public void Load(OeLevelCameraData data)
        {
            // Clearing first means loading different data replaces the old controls, whose
            // closures still point at the previous object.
            _mComponents.Clear();

            // With null data no controls are added, so the panel shows nothing.
            if (data != null)
            {
                // Checkboxes are spaced 30 pixels apart. A label and its text box take 40 pixels,
                // and the next group starts 60 pixels below the previous label.
                OeEditorWindowComponentCheckbox checkboxDualX = new OeEditorWindowComponentCheckbox(this, "Dual X?", 10, 10);
                checkboxDualX.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsDualX);
                }
                );
                checkboxDualX.SetActionPerformed((caller) =>
                {
                    data.mIsDualX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxDualX);

                OeEditorWindowComponentCheckbox checkboxDualY = new OeEditorWindowComponentCheckbox(this, "Dual Y?", 10, 40);
                checkboxDualY.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsDualY);
                }
                );
                checkboxDualY.SetActionPerformed((caller) =>
                {
                    data.mIsDualY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxDualY);

                AddComponent(new OeEditorWindowComponentLabel(this, "Direction X", 10, 80));
                OeEditorWindowComponentTextBox textBoxDirectionX = new OeEditorWindowComponentTextBox(this, 10, 100, 175, 25);
                textBoxDirectionX.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(data.mDirectionX));
                }
                );
                textBoxDirectionX.SetActionPerformed((caller) =>
                {
                    // Direction values go through OeUtils.TryParseInt; X and Y are stored in
                    // separate fields.
                    data.mDirectionX = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
                );
                AddComponent(textBoxDirectionX);

                AddComponent(new OeEditorWindowComponentLabel(this, "Direction Y", 10, 140));
                OeEditorWindowComponentTextBox textBoxDirectionY = new OeEditorWindowComponentTextBox(this, 10, 160, 175, 25);
                textBoxDirectionY.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(data.mDirectionY));
                }
                );
                textBoxDirectionY.SetActionPerformed((caller) =>
                {
                    data.mDirectionY = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
                );
                AddComponent(textBoxDirectionY);

                // The four Frozen checkboxes each write one separate boolean on data.
                OeEditorWindowComponentCheckbox checkboxUpFrozen = new OeEditorWindowComponentCheckbox(this, "Up Frozen?", 10, 200);
                checkboxUpFrozen.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsUpFrozen);
                }
                );
                checkboxUpFrozen.SetActionPerformed((caller) =>
                {
                    data.mIsUpFrozen = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxUpFrozen);

                OeEditorWindowComponentCheckbox checkboxRightFrozen = new OeEditorWindowComponentCheckbox(this, "Right Frozen?", 10, 230);
                checkboxRightFrozen.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsRightFrozen);
                }
                );
                checkboxRightFrozen.SetActionPerformed((caller) =>
                {
                    data.mIsRightFrozen = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxRightFrozen);

                OeEditorWindowComponentCheckbox checkboxDownFrozen = new OeEditorWindowComponentCheckbox(this, "Down Frozen?", 10, 260);
                checkboxDownFrozen.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsDownFrozen);
                }
                );
                checkboxDownFrozen.SetActionPerformed((caller) =>
                {
                    data.mIsDownFrozen = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxDownFrozen);

                OeEditorWindowComponentCheckbox checkboxLeftFrozen = new OeEditorWindowComponentCheckbox(this, "Left Frozen?", 10, 290);
                checkboxLeftFrozen.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsLeftFrozen);
                }
                );
                checkboxLeftFrozen.SetActionPerformed((caller) =>
                {
                    data.mIsLeftFrozen = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxLeftFrozen);

                OeEditorWindowComponentCheckbox checkboxPermanent = new OeEditorWindowComponentCheckbox(this, "Is Permanent?", 10, 320);
                checkboxPermanent.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsPermanent);
                }
                );
                checkboxPermanent.SetActionPerformed((caller) =>
                {
                    data.mIsPermanent = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxPermanent);

                AddComponent(new OeEditorWindowComponentLabel(this, "Script", 10, 360));
                OeEditorWindowComponentTextBox textBoxScript = new OeEditorWindowComponentTextBox(this, 10, 380, 175, 25);
                textBoxScript.SetPreUpdate((caller) =>
                {
                    // Displaying the field also writes to data: an empty script is replaced by
                    // "NOT_SET" the first time this callback runs.
                    if ("".Equals(data.mScript))
                    {
                        data.mScript = "NOT_SET";
                    }

                    ((OeEditorWindowComponentTextBox)caller).SetString(data.mScript);
                }
                );
                textBoxScript.SetActionPerformed((caller) =>
                {
                    // The script is stored upper-cased with invariant culture, so "intro" is saved
                    // as "INTRO".
                    data.mScript = ((OeEditorWindowComponentTextBox)caller).GetString().ToUpperInvariant();
                }
                );
                AddComponent(textBoxScript);

                AddComponent(new OeEditorWindowComponentLabel(this, "ID", 10, 420));
                // No action callback is set on this box. It shows data.mId, but typing into it
                // does not change data.
                OeEditorWindowComponentTextBox textBoxId = new OeEditorWindowComponentTextBox(this, 10, 440, 175, 25);
                textBoxId.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(data.mId));
                }
                );
                AddComponent(textBoxId);

                // The three transition checkboxes are independent booleans. Nothing here links Is
                // Transition to its X and Y variants.
                OeEditorWindowComponentCheckbox checkboxIsTransition = new OeEditorWindowComponentCheckbox(this, "Is Transition?", 10, 480);
                checkboxIsTransition.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsTransition);
                }
                );
                checkboxIsTransition.SetActionPerformed((caller) =>
                {
                    data.mIsTransition = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxIsTransition);

                OeEditorWindowComponentCheckbox checkboxIsTransitionX = new OeEditorWindowComponentCheckbox(this, "Is Transition X?", 10, 520);
                checkboxIsTransitionX.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsTransitionX);
                }
                );
                checkboxIsTransitionX.SetActionPerformed((caller) =>
                {
                    data.mIsTransitionX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxIsTransitionX);

                OeEditorWindowComponentCheckbox checkboxIsTransitionY = new OeEditorWindowComponentCheckbox(this, "Is Transition Y?", 10, 560);
                checkboxIsTransitionY.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(data.mIsTransitionY);
                }
                );
                checkboxIsTransitionY.SetActionPerformed((caller) =>
                {
                    data.mIsTransitionY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
                );
                AddComponent(checkboxIsTransitionY);

                AddComponent(new OeEditorWindowComponentLabel(this, "Transition From", 10, 600));
                OeEditorWindowComponentTextBox textBoxTransitionFrom = new OeEditorWindowComponentTextBox(this, 10, 620, 175, 25);
                textBoxTransitionFrom.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(data.mNumberTransitionFrom));
                }
                );
                textBoxTransitionFrom.SetActionPerformed((caller) =>
                {
                    // Transition From and To are parsed as integers through OeUtils.TryParseInt.
                    data.mNumberTransitionFrom = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
                );
                AddComponent(textBoxTransitionFrom);

                AddComponent(new OeEditorWindowComponentLabel(this, "Transition To", 10, 660));
                OeEditorWindowComponentTextBox textBoxTransitionTo = new OeEditorWindowComponentTextBox(this, 10, 680, 175, 25);
                textBoxTransitionTo.SetPreUpdate((caller) =>
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(data.mNumberTransitionTo));
                }
                );
                textBoxTransitionTo.SetActionPerformed((caller) =>
                {
                    data.mNumberTransitionTo = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
                );
                AddComponent(textBoxTransitionTo);

                // Adds four string-data rows at y 720, 770, 820 and 870, bound to mStringData
                // entries 0 to 3.
                AddCameraData(data, 10, 720, 4);
            }
        }
    }
}
