/*
 * Builds and runs an editor window where one particle definition (an OeParticle) is viewed,
 * changed, previewed and saved. Setup fills the window with group boxes, labels, text boxes,
 * checkboxes, buttons, combo boxes and a particle preview. Most controls get two delegates: a
 * pre-update delegate that copies a field of _mParticleData.mData into the control, and an action
 * delegate that parses the control's value back into that field. The delegates read _mParticleData
 * each time they run, so replacing that object by selecting, creating or renaming a particle moves
 * every control to the new object. Update rebuilds the controls when Ctrl is first pressed and
 * saves on Ctrl-S. Save writes the particle and adds it to OeParticleManager's array if no
 * particle with its file name is found there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Input;

namespace AlreNo.Editor
{
	/// <summary>
	///  This is the window to edit the individual particle data
	/// </summary>
    internal class OeEditorWindowParticleEditor : OeEditorWindow
    {
		//--------------------------Members--------------------

		/// <summary>
		/// This is the combo box to list the particles
		/// </summary>
        private OeEditorWindowComponentComboBox<OeParticle> _mCmbParticles;

		/// <summary>
		/// This is particle data that will be edited
		/// </summary>
        private OeParticle _mParticleData;

		/// <summary>
		/// This is the preview window of the particle
		/// </summary>
        private OeEditorWindowComponentPreviewParticles _mPreview;

		/// <summary>
		/// Whether Ctrl was held during the previous update
		/// </summary>
        private bool _mWasCtrlPressed;

		//--------------------------Methods--------------------
		public OeEditorWindowParticleEditor(OeEditor editor)
			:base("PARTICLE_ED", editor, 1600, 800)
		{
            // A particle object must exist before Setup runs, because every pre-update delegate
            // reads fields from _mParticleData.
            _mParticleData = new OeParticle();
            // The base constructor gets the key "PARTICLE_ED" and the numbers 1600 and 800; all
            // component positions below are coordinates passed to the components.
            Setup();
		}

        /// <summary>
        /// Empties the component list and builds every control again. Because it clears first,
        /// calling it again replaces the controls instead of adding a second copy.
        /// </summary>
        public void Setup()
        {
            // Without this clear, each rebuild from Update would stack a new set of controls on
            // top of the old ones.
            _mComponents.Clear();

            //PREVIEW
            _mPreview = new OeEditorWindowComponentPreviewParticles(this, 875, 50, 700, 700);
            // _mPreview has to be assigned here, before the sections are built, because handlers
            // in SetupMisc and SetupPreview call Stop, Clear and StartReset on it.
            AddComponent(_mPreview);

            // Each section adds its own group box and controls to the same component list, in this
            // order: general settings and texture, offset, flicker, constant, curve, and preview
            // controls.
            SetupMisc();
            SetupOffset();
            SetupFlicker();
            SetupConstant();
            SetupCurve();
            SetupPreview();
        }

        /// <summary>
        /// Runs once per update. It handles the two keyboard shortcuts first and only then lets the
        /// base class update the components.
        /// </summary>
        public override void Update()
        {
            // When Ctrl is first pressed the whole window is rebuilt once, so all components are
            // recreated from the current data.
            bool ctrlPressed = OeInput.Instance().IsCtrlPressed();
            // Reacts only to the first update in which Ctrl is down. Holding Ctrl for 60 updates
            // rebuilds the controls once, not 60 times.
            if (ctrlPressed && !_mWasCtrlPressed)
            {
                _mComponents.Clear();
                Setup();
            }
            // Storing the current state makes the next update's check an edge test; the flag goes
            // false again only after Ctrl is released.
            _mWasCtrlPressed = ctrlPressed;

            // Ctrl-S triggers the same Save as the Save button, and Save itself returns early
            // unless the window has focus.
            if (IsCtrlSTapped())
            {
                Save();
            }

            // Component updates, which run the pre-update and action delegates, happen after the
            // rebuild, so newly built controls are updated in this same call.
            base.Update();
        }

        /// <summary>
        /// Writes the current particle and makes sure the particle manager knows it. Runs only
        /// while this window is in focus, so neither the shortcut nor the button saves when another
        /// window has focus.
        /// </summary>
        private void Save()
        {
            if (IsInFocus())
            {
                // The particle's own Save method does the writing.
                _mParticleData.Save();

                // The lookup uses the file name. A particle made with Create New or given a new
                // name is not found here and is added, while one picked from the combo box is
                // already in the array and is not added a second time.
                if (OeParticleManager.Instance().GetParticleData(_mParticleData.GetFileName()) == null)
                {
                    // GetArray is the same call that supplies the particle combo box's list in
                    // SetupMisc.
                    OeParticleManager.Instance().GetArray().Add(_mParticleData);
                }

                // An audible sign that the save ran, played at volume 1.
                OeAudioManager.Instance().PlaySound("editorSave", 1f);
            }
        }

        /// <summary>
        /// Returns whichever object the editor holds now. Selecting, creating or renaming a
        /// particle replaces this object, so a caller that keeps the result keeps the old one.
        /// </summary>
        public OeParticle GetParticleData()
        {
            return _mParticleData;
        }

        /// <summary>
        /// Controls that affect only the preview playback: two integer fields kept in the particle
        /// data, and buttons that start and stop the preview component.
        /// </summary>
        public void SetupPreview()
        {
            //PREVIEW
            AddGroupBox("Preview", 25, 675, 700, 110);

            //prevInterv
            AddLabel("Interval", 50, 700);

            // Interval and Amount are read with TryParseInt, so both are stored as integers,
            // unlike the float fields of the curve section.
            AddTextBox(50, 725, 75, 25,
                delegate(OeEditorWindowComponent caller)
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mPreviewInterval));
                },
                delegate(OeEditorWindowComponent caller)
                {
                    // The parsed number goes straight into the particle data; no range check is
                    // made here.
                    this._mParticleData.mData.mPreviewInterval = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //prevAmount
            AddLabel("Amount", 150, 700);

            AddTextBox(150, 725, 75, 25,
                delegate(OeEditorWindowComponent caller)
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mPreviewAmount));
                },
                delegate(OeEditorWindowComponent caller)
                {
                    this._mParticleData.mData.mPreviewAmount = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //cmdPrevStart
            AddButton("Start / Reset", 250, 690, 125, 25,
                null,
                delegate(OeEditorWindowComponent caller)
                {
                    // The button has no pre-update delegate, only the action.
                    this._mPreview.StartReset();
                }
            );

            //cmdPrevStop
            AddButton("Stop", 250, 750, 125, 25,
                null,
                delegate(OeEditorWindowComponent caller)
                {
                    // Stop halts the preview without changing any particle data.
                    this._mPreview.Stop();
                }
            );
        }

        /// <summary>
        /// Curve settings for X and Y. The grid has one row per axis and four columns: total
        /// minimum, total maximum, minimum rate and maximum rate. Sign checkboxes and a Fluctuate
        /// group sit below and to the right.
        /// </summary>
        public void SetupCurve()
        {
            // The group box is 825 wide so that the Fluctuate box, starting at x 480, fits inside
            // it.
            AddGroupBox("Curve", 25, 480, 825, 180);

            //TCurveTotalMinimumX
            AddLabel("Total Min.", 100, 500);

            //TCurveTotalMaximumX
            AddLabel("Total Max.", 200, 500);

            //TCurveMinimumIncreaseRateX
            AddLabel("Min. Rate", 300, 500);

            //TCurveMaximumIncreaseRateX
            AddLabel("Max. Rate", 400, 500);

            // Row labels; the X text boxes sit at y 530 and the Y text boxes at y 580, next to
            // these labels.
            AddLabel("X", 75, 540);
            AddLabel("Y", 75, 580);

            //TCurveTotalMinimumX
            AddTextBox(100, 530, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveTotalMinimumX));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    // Each of the eight curve text boxes follows this pattern: the pre-update
                    // delegate shows the stored float, and the action delegate parses the text
                    // with TryParseFloat into the same field.
                    this._mParticleData.mData.mCurveTotalMinimumX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveTotalMaximumX
            AddTextBox(200, 530, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveTotalMaximumX));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveTotalMaximumX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveMinimumIncreaseRateX
            AddTextBox(300, 530, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveMinimumIncreaseRateX));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveMinimumIncreaseRateX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveMaximumIncreaseRateX
            AddTextBox(400, 530, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveMaximumIncreaseRateX));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveMaximumIncreaseRateX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveTotalMinimumY
            AddTextBox(100, 580, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveTotalMinimumY));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveTotalMinimumY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveTotalMaximumY
            AddTextBox(200, 580, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveTotalMaximumY));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveTotalMaximumY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveMinimumIncreaseRateY
            AddTextBox(300, 580, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveMinimumIncreaseRateY));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveMinimumIncreaseRateY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveMaximumIncreaseRateY
            AddTextBox(400, 580, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveMaximumIncreaseRateY));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveMaximumIncreaseRateY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveIsOppositeX
            AddCheckbox("-Const X?", 75, 625,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveIsOppositeX);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    // The checkbox's pressed state becomes the boolean field directly. This label
                    // "-Const X?" writes mCurveIsOppositeX, and "Rand. Sign X?" below writes
                    // mCurveIsNegativeX.
                    this._mParticleData.mData.mCurveIsOppositeX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveIsOppositeY
            AddCheckbox("-Const Y?", 200, 625,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveIsOppositeY);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveIsOppositeY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveIsNegativeX
            AddCheckbox("Rand. Sign X?", 325, 625,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveIsNegativeX);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveIsNegativeX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveIsNegativeY
            AddCheckbox("Rand. Sign Y?", 475, 625,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveIsNegativeY);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveIsNegativeY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //Fluctuate
            AddGroupBox("Fluctuate", 480, 490, 360, 130);

            //TCurveIsFluctuating
            AddCheckbox("Fluctuates?", 500, 515,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveIsFluctuating);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    // Reset Rate, Reset Total and Keep Speed are separate flags stored next to
                    // this one, and their values are stored even while this one is off.
                    this._mParticleData.mData.mCurveIsFluctuating = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveFluctuateResetRate
            AddCheckbox("Reset Rate?", 700, 500,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveFluctuateResetRate);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveFluctuateResetRate = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveFluctuateResetTotal
            AddCheckbox("Reset Total?", 700, 540,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveFluctuateResetTotal);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveFluctuateResetTotal = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveFluctuateKeepSpeed
            AddCheckbox("Keep Speed?", 700, 580,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mCurveFluctuateKeepSpeed);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveFluctuateKeepSpeed = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TCurveFluctuateIntervalMin
            AddLabel("Intervl Min", 500, 550);

            // Unlike the curve values, the fluctuate interval bounds are read as integers. Minimum
            // and maximum are stored without comparing them.
            AddTextBox(500, 575, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveFluctuateIntervalMin));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveFluctuateIntervalMin = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TCurveFluctuateIntervalMax
            AddLabel("Intervl Max", 600, 550);

            AddTextBox(600, 575, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mCurveFluctuateIntervalMax));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mCurveFluctuateIntervalMax = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );
        }

        /// <summary>
        /// Constant settings. These controls are built and registered with AddComponent instead of
        /// the AddTextBox and AddCheckbox helpers, but each gets the same pair of pre-update and
        /// action delegates.
        /// </summary>
        public void SetupConstant()
        {
            // Each AddComponent call registers an already built component, so the order of the
            // calls sets the order of the component list.
            AddComponent(new OeEditorWindowComponentGroupBox(this, "Constant", 25, 325, 700, 125));

            //TConstantMinimumX
            AddComponent(new OeEditorWindowComponentLabel(this, "Min.", 100, 350));

            //TConstantMaximumX
            AddComponent(new OeEditorWindowComponentLabel(this, "Max.", 200, 350));

            AddComponent(new OeEditorWindowComponentLabel(this, "X", 75, 390));
            AddComponent(new OeEditorWindowComponentLabel(this, "Y", 75, 430));

            // txbX0 and txbX1 hold the minimum and maximum X; txbY0 and txbY1 below hold the same
            // pair for Y.
            OeEditorWindowComponentTextBox txbX0 = new OeEditorWindowComponentTextBox(this, 100, 380, 75, 25);
            // The pre-update delegate writes the stored value into the box, so the text tracks
            // whichever particle _mParticleData refers to at that moment.
            txbX0.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mConstantMinimumX));
            });
            // The action delegate parses the text with TryParseFloat and stores it in
            // mConstantMinimumX.
            txbX0.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantMinimumX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbX0);

            OeEditorWindowComponentTextBox txbX1 = new OeEditorWindowComponentTextBox(this, 200, 380, 75, 25);
            txbX1.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mConstantMaximumX));
            });
            txbX1.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantMaximumX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbX1);

            OeEditorWindowComponentTextBox txbY0 = new OeEditorWindowComponentTextBox(this, 100, 420, 75, 25);
            txbY0.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mConstantMinimumY));
            });
            txbY0.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantMinimumY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbY0);

            OeEditorWindowComponentTextBox txbY1 = new OeEditorWindowComponentTextBox(this, 200, 420, 75, 25);
            txbY1.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mConstantMaximumY));
            });
            txbY1.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantMaximumY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbY1);

            //TConstantIsNegativeX

            OeEditorWindowComponentCheckbox quBx = new OeEditorWindowComponentCheckbox(this, "Rand. Sign X?", 300, 380);
            // Checkbox state mirrors mConstantIsNegativeX, the flag labelled "Rand. Sign X?".
            quBx.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mConstantIsNegativeX);
            });
            quBx.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantIsNegativeX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
            });
            AddComponent(quBx);

            OeEditorWindowComponentCheckbox quBy = new OeEditorWindowComponentCheckbox(this, "Rand. Sign Y?", 300, 420);
            quBy.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mConstantIsNegativeY);
            });
            quBy.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantIsNegativeY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
            });
            AddComponent(quBy);

            //TConstantIsFluctuating

            OeEditorWindowComponentCheckbox quFluctuating = new OeEditorWindowComponentCheckbox(this, "Fluctuates?", 525, 345);
            // Switches the constant fluctuation on or off; the two interval boxes beside it are
            // stored whatever this flag is.
            quFluctuating.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mConstantIsFluctuating);
            });
            quFluctuating.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantIsFluctuating = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
            });
            AddComponent(quFluctuating);

            //TConstantFluctuateIntervalMin
            AddComponent(new OeEditorWindowComponentLabel(this, "Intervl Min", 525, 385));

            // The interval bounds of this section are stored as integers via TryParseInt.
            OeEditorWindowComponentTextBox txbIntervalMin = new OeEditorWindowComponentTextBox(this, 525, 415, 75, 25);
            txbIntervalMin.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mConstantFluctuateIntervalMin));
            });
            txbIntervalMin.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantFluctuateIntervalMin = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbIntervalMin);

            //TConstantFluctuateIntervalMax
            AddComponent(new OeEditorWindowComponentLabel(this, "Intervl Max", 625, 385));

            OeEditorWindowComponentTextBox txbIntervalMax = new OeEditorWindowComponentTextBox(this, 625, 415, 75, 25);
            txbIntervalMax.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mConstantFluctuateIntervalMax));
            });
            txbIntervalMax.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mConstantFluctuateIntervalMax = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbIntervalMax);
        }

        /// <summary>
        /// Offset settings: minimum and maximum X and Y as floats, plus one random-sign flag per
        /// axis. The layout matches the constant section, shifted up to y 180.
        /// </summary>
        public void SetupOffset()
        {
            AddComponent(new OeEditorWindowComponentGroupBox(this, "Offset", 25, 180, 450, 125));

            //TOffsetMinimumX
            AddComponent(new OeEditorWindowComponentLabel(this, "Min.", 100, 200));

            //TOffsetMaximumX
            AddComponent(new OeEditorWindowComponentLabel(this, "Max.", 200, 200));

            AddComponent(new OeEditorWindowComponentLabel(this, "X", 75, 240));
            AddComponent(new OeEditorWindowComponentLabel(this, "Y", 75, 280));

            // The four offset boxes differ only in position and field: MinX at (100, 230), MaxX at
            // (200, 230), MinY at (100, 270), MaxY at (200, 270).
            OeEditorWindowComponentTextBox txbOffMinX = new OeEditorWindowComponentTextBox(this, 100, 230, 75, 25);
            txbOffMinX.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mOffsetMinimumX));
            });
            txbOffMinX.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mOffsetMinimumX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbOffMinX);

            OeEditorWindowComponentTextBox txbOffMaxX = new OeEditorWindowComponentTextBox(this, 200, 230, 75, 25);
            txbOffMaxX.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mOffsetMaximumX));
            });
            txbOffMaxX.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mOffsetMaximumX = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbOffMaxX);

            OeEditorWindowComponentTextBox txbOffMinY = new OeEditorWindowComponentTextBox(this, 100, 270, 75, 25);
            txbOffMinY.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mOffsetMinimumY));
            });
            txbOffMinY.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mOffsetMinimumY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbOffMinY);

            OeEditorWindowComponentTextBox txbOffMaxY = new OeEditorWindowComponentTextBox(this, 200, 270, 75, 25);
            txbOffMaxY.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mOffsetMaximumY));
            });
            txbOffMaxY.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mOffsetMaximumY = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbOffMaxY);

            //TOffsetIsNegativeX
            OeEditorWindowComponentCheckbox chbNegX = new OeEditorWindowComponentCheckbox(this, "Rand. Sign X?", 300, 230);
            // Shows and stores mOffsetIsNegativeX; chbNegY below does the same for
            // mOffsetIsNegativeY.
            chbNegX.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mOffsetIsNegativeX);
            });
            chbNegX.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mOffsetIsNegativeX = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
            });
            AddComponent(chbNegX);

            //TOffsetIsNegativeY
            OeEditorWindowComponentCheckbox chbNegY = new OeEditorWindowComponentCheckbox(this, "Rand. Sign Y?", 300, 270);
            chbNegY.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mOffsetIsNegativeY);
            });
            chbNegY.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mOffsetIsNegativeY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
            });
            AddComponent(chbNegY);
        }

        /// <summary>
        /// Flicker settings. A flag and a two by two grid of integers, with rows Min and Max and
        /// columns Start and Speed. Positions are computed from the group's top left corner, so
        /// moving the group only needs groupLeft and groupTop changed.
        /// </summary>
        public void SetupFlicker()
        {
            // The group's corner, at (480, 180), is just right of the Offset box, which ends at x
            // 475.
            int groupLeft = 480;
            int groupTop = 180;

            // The Flicker checkbox sits at (730, 180), on the group's top edge, 250 to the right
            // of its left side.
            OeEditorWindowComponentCheckbox chbFlic0 = new OeEditorWindowComponentCheckbox(this, "Flicker?", groupLeft + 250, groupTop);
            chbFlic0.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mFlickerIsFlicker);
            });
            chbFlic0.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mFlickerIsFlicker = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
            });
            AddComponent(chbFlic0);
            AddComponent(new OeEditorWindowComponentGroupBox(this, "Flicker", groupLeft, groupTop, 350, 125));

            //TFlickerMinimumStart
            int iLeft0 = groupTop + 40;
            int iLeft1 = iLeft0 + 40;
            // iLeft2 and iLeft3 are x values for the two columns: 480 + 75 = 555 for Start and 555
            // + 75 = 630 for Speed.
            int iLeft2 = groupLeft + 75;
            int iLeft3 = iLeft2 + 75;
            // Row labels at x 485 and column headers at y 180, the group's top.
            AddComponent(new OeEditorWindowComponentLabel(this, "Min.", groupLeft + 5, iLeft0));
            AddComponent(new OeEditorWindowComponentLabel(this, "Max.", groupLeft + 5, iLeft1));
            AddComponent(new OeEditorWindowComponentLabel(this, "Start", iLeft2, groupTop));
            AddComponent(new OeEditorWindowComponentLabel(this, "Speed", iLeft3, groupTop));

            // Row Min, column Start: this box edits mFlickerMinimumStart, whatever its variable
            // name says. The next three edit mFlickerMinimumSpeed, mFlickerMaximumStart and
            // mFlickerMaximumSpeed. All four are integers.
            OeEditorWindowComponentTextBox txbFlicMinMinSpeed = new OeEditorWindowComponentTextBox(this, iLeft2, iLeft0, 50, 25);
            txbFlicMinMinSpeed.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mFlickerMinimumStart));
            });
            txbFlicMinMinSpeed.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mFlickerMinimumStart = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbFlicMinMinSpeed);

            OeEditorWindowComponentTextBox txbFlicMinMaxSpeed = new OeEditorWindowComponentTextBox(this, iLeft3, iLeft0, 50, 25);
            txbFlicMinMaxSpeed.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mFlickerMinimumSpeed));
            });
            txbFlicMinMaxSpeed.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mFlickerMinimumSpeed = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbFlicMinMaxSpeed);

            //TFlickerMaximumStart
            OeEditorWindowComponentTextBox txbFlicMaxMinSpeed = new OeEditorWindowComponentTextBox(this, iLeft2, iLeft1, 50, 25);
            txbFlicMaxMinSpeed.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mFlickerMaximumStart));
            });
            txbFlicMaxMinSpeed.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mFlickerMaximumStart = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbFlicMaxMinSpeed);

            //TFlickerMaximumSpeed
            OeEditorWindowComponentTextBox txbFlicMaxMaxSpeed = new OeEditorWindowComponentTextBox(this, iLeft3, iLeft1, 50, 25);
            txbFlicMaxMaxSpeed.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mFlickerMaximumSpeed));
            });
            txbFlicMaxMaxSpeed.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mFlickerMaximumSpeed = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbFlicMaxMaxSpeed);
        }

        /// <summary>
        /// General settings. These include choosing which particle to edit, renaming, saving,
        /// creating a new one, and the texture fields: sheet, depth, flip speed, animation, loop
        /// point, scaler, blending, extra passes and the time-to-live range.
        /// </summary>
        public void SetupMisc()
        {
            //lblMisc
            AddComponent(new OeEditorWindowComponentGroupBox(this, "Misc.", 25, 10, 825, 165));

            //ListBoxParticles
            _mCmbParticles = new OeEditorWindowComponentComboBox<OeParticle>(this, OeParticleManager.Instance().GetArray(), 35, 40, 310, 25);
            // Picking an entry stops the preview and makes the selected object the one being
            // edited.
            this._mCmbParticles.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mPreview.Stop();
                // From here on, edits change the selected object itself, the one held in the
                // manager's array, not a copy.
                this._mParticleData = this._mCmbParticles.GetSelectedObject();
            });
            AddComponent(this._mCmbParticles);

            //TxbParticleName
            AddComponent(new OeEditorWindowComponentLabel(this, "Name", 75, 80));

            // The Name box shows the particle's file name, which Save also uses to look the
            // particle up in the manager.
            OeEditorWindowComponentTextBox txbParticleName = new OeEditorWindowComponentTextBox(this, 75, 100, 250, 25);
            txbParticleName.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(this._mParticleData.GetFileName());
            });
            // Renaming works on the object returned by CreateSaverClone, not on the one edited
            // until now. After a rename, Save finds no particle with the new name and adds this
            // object as a new entry.
            txbParticleName.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData = (OeParticle)this._mParticleData.CreateSaverClone();
                // The name is stored in upper case, so typing "smoke" stores "SMOKE".
                this._mParticleData.SetFileName(((OeEditorWindowComponentTextBox)caller).GetString().ToUpperInvariant());
            });
            AddComponent(txbParticleName);

            //cmdSave
            OeEditorWindowComponentButton btnSave = new OeEditorWindowComponentButton(this, "Save (Ctrl-S)", 75, 140, 125, 25);
            // Same Save as Ctrl-S, including the focus check.
            btnSave.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                Save();
            });
            AddComponent(btnSave);

            //cmdNew
            OeEditorWindowComponentButton btnNew = new OeEditorWindowComponentButton(this, "Create New", 350, 140, 100, 25);
            // Starts editing a new particle built with the default OeParticle constructor. Nothing
            // is registered until Save finds its name missing from the manager.
            btnNew.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                // The previously edited object is not changed; if it came from the combo box, it
                // stays in the manager's array.
                this._mParticleData = new OeParticle();
            });
            AddComponent(btnNew);

            //Texture
            AddComponent(new OeEditorWindowComponentGroupBox(this, "Texture", 350, 20, 500, 110));

            //TTextureDepth
            AddComponent(new OeEditorWindowComponentLabel(this, "Depth", 370, 80));

            // Depth is read as a float and does not clear the preview.
            OeEditorWindowComponentTextBox txbParticleDepth = new OeEditorWindowComponentTextBox(this, 370, 100, 75, 25);
            txbParticleDepth.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mTextureDepth));
            });
            txbParticleDepth.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mTextureDepth = OeUtils.TryParseFloat(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbParticleDepth);

            //TTextureFlipSpeed
            AddComponent(new OeEditorWindowComponentLabel(this, "Flip Speed", 470, 80));

            // Flip speed is read as an integer.
            OeEditorWindowComponentTextBox txbParticleFlipSpeed = new OeEditorWindowComponentTextBox(this, 470, 100, 75, 25);
            txbParticleFlipSpeed.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mTextureFlipSpeed));
            });
            txbParticleFlipSpeed.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mTextureFlipSpeed = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                // Flip speed, the animation flag, both TTL bounds and the texture sheet clear the
                // preview when changed. The other fields are stored without clearing it.
                this._mPreview.Clear();
            });
            AddComponent(txbParticleFlipSpeed);

            //TTextureIsAnimation
            OeEditorWindowComponentCheckbox chbParticleIsAnimation = new OeEditorWindowComponentCheckbox(this, "Is Animation?", 570, 100);
            chbParticleIsAnimation.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mTextureIsAnimation);
            });
            chbParticleIsAnimation.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                // Setting this flag also clears the preview.
                this._mParticleData.mData.mTextureIsAnimation = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                this._mPreview.Clear();
            });
            AddComponent(chbParticleIsAnimation);

            //TMiscScaler
            AddComponent(new OeEditorWindowComponentLabel(this, "Scaler", 710, 80));

            OeEditorWindowComponentTextBox txbParticleMiscScaler = new OeEditorWindowComponentTextBox(this, 710, 100, 75, 25);
            txbParticleMiscScaler.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mScaler));
            });
            // The scaler is read as an integer and kept at 1 or more.
            txbParticleMiscScaler.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mScaler = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());

                // Any value of 0 or below is replaced, so entering "0" or "-3" stores 1.
                if (this._mParticleData.mData.mScaler <= 0)
                {
                    this._mParticleData.mData.mScaler = 1;
                }
            });
            AddComponent(txbParticleMiscScaler);

            //TTextureDoesAnimationStop
            AddCheckbox("Animation Stop?", 720, 20,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mTextureDoesAnimationStop);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    // Stores whether the texture animation stops; unlike the animation flag, this
                    // one does not clear the preview.
                    this._mParticleData.mData.mTextureDoesAnimationStop = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TIsBlendStateAdditive
            AddCheckbox("Is Blend State Additive?", 900, 10,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentCheckbox)caller).SetIsPressed(this._mParticleData.mData.mIsBlendStateAdditive);
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    // Stored as a plain boolean flag. This checkbox sits at x 900, outside the 825
                    // wide Misc group box.
                    this._mParticleData.mData.mIsBlendStateAdditive = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
                }
            );

            //TExtraPasses
            AddLabel("Extra Passes", 1150, 10);

            // Extra Passes is read as an integer; its label sits at (1150, 10) and the box to its
            // right at (1270, 10).
            AddTextBox(1270, 10, 75, 25,
                delegate(OeEditorWindowComponent caller)//pre
                {
                    ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mExtraPasses));
                },
                delegate(OeEditorWindowComponent caller)//post
                {
                    this._mParticleData.mData.mExtraPasses = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                }
            );

            //TTextureLoopPoint
            AddComponent(new OeEditorWindowComponentLabel(this, "Loop Point", 720, 40));

            // Loop point is read as an integer and does not clear the preview.
            OeEditorWindowComponentTextBox txbParticleLoopPoint = new OeEditorWindowComponentTextBox(this, 720, 60, 75, 25);
            txbParticleLoopPoint.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mTextureLoopPoint));
            });
            txbParticleLoopPoint.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mTextureLoopPoint = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
            });
            AddComponent(txbParticleLoopPoint);

            //TMiscTimeToLiveMin/Max
            AddComponent(new OeEditorWindowComponentLabel(this, "TTL Min", 475, 145));

            // The TTL minimum and maximum are integers stored without comparing them; changing
            // either clears the preview.
            OeEditorWindowComponentTextBox txbTTLMin = new OeEditorWindowComponentTextBox(this, 550, 140, 75, 25);
            txbTTLMin.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mMiscTTLMin));
            });
            txbTTLMin.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mMiscTTLMin = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                this._mPreview.Clear();
            });
            AddComponent(txbTTLMin);

            AddComponent(new OeEditorWindowComponentLabel(this, "TTL Max", 650, 145));

            // Mirror of the TTL minimum box, writing mMiscTTLMax.
            OeEditorWindowComponentTextBox txbTTLMax = new OeEditorWindowComponentTextBox(this, 725, 140, 75, 25);
            txbTTLMax.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentTextBox)caller).SetString(OeUtils.ToString(this._mParticleData.mData.mMiscTTLMax));
            });
            txbTTLMax.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                this._mParticleData.mData.mMiscTTLMax = OeUtils.TryParseInt(((OeEditorWindowComponentTextBox)caller).GetString());
                this._mPreview.Clear();
            });
            AddComponent(txbTTLMax);

            //TTextureName
            OeEditorWindowComponentComboBox<OeSheet> cmbSheets = new OeEditorWindowComponentComboBox<OeSheet>(this, OeSheetManager.Instance().GetArray(), 360, 40, 350, 25);
            // Before updating, the combo selects the sheet that OeSheetManager returns for the
            // stored texture name.
            cmbSheets.SetPreUpdate(delegate(OeEditorWindowComponent caller)
            {
                ((OeEditorWindowComponentComboBox<OeSheet>)caller).SetSelectedObject(OeSheetManager.Instance().GetSheet(this._mParticleData.mData.mTextureName));
            });
            cmbSheets.SetActionPerformed(delegate(OeEditorWindowComponent caller)
            {
                // The selected sheet's ToString result becomes the stored texture name, the value
                // the pre-update delegate looks up again through GetSheet.
                this._mParticleData.mData.mTextureName = ((OeEditorWindowComponentComboBox<OeSheet>)caller).GetSelectedObject().ToString();
                this._mPreview.Clear();
            });
            AddComponent(cmbSheets);
        }

		
		/// <summary>
		/// Adds nothing to the base HUD drawing.
		/// </summary>
		public override void DrawHud( OeSpriteBatch spriteBatch)
		{
			base.DrawHud(spriteBatch);
		}
		
		/// <summary>
		/// Returns the fixed value 2 for the base window's minimize ordering.
		/// </summary>
		public override int GetMinimizeOrderNumber()
		{
			return 2;
		}
    }
}
