/*
 * Builds an editor window for particle definitions, immediate-mode style: CreateParticleKing is
 * called repeatedly, and each call lays out every widget again from the current mParticleData.
 * Text boxes show field values, and their callbacks parse the edited text back into
 * mParticleData.mData, so the window edits that object in place. A nested preview object reads the
 * same mParticleData each update, so edits show up in newly spawned particles. Saving writes the
 * definition and registers it with OeParticleManager when no entry with its file name exists yet.
 */
using System;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Gui{

	public class OeWindowParticleKing
	{
		/// <summary>
		/// Window key passed to OeGui.StartWindow; the same string names the window.
		/// </summary>
		public static string KEY_WINDOW_PARTICLE_KING = "Particle King";
		/// <summary>
		/// The definition being edited. It is replaced wholesale on combo selection, rename or
		/// Create New, and the preview reads it through _mParent rather than holding its own copy.
		/// </summary>
		public OeParticle mParticleData;
		private OePreviewParticles _mPreview;

		/// <summary>
		/// The preview starts stopped (its constructor sets _mStopped), so nothing spawns until
		/// Start / Reset is pressed.
		/// </summary>
		public OeWindowParticleKing()
		{
			mParticleData = new OeParticle();
			_mPreview = new OePreviewParticles(this);
		}
		
		public void CreateParticleKing()
		{
			// When StartWindow returns true the method leaves at once, before EndWindow, so no
			// widgets are built and the preview is neither updated nor queued for drawing this
			// call.
			if(OeGui.StartWindow(KEY_WINDOW_PARTICLE_KING, 1600, 800)){
				return;
			}

			// Choosing a different definition first clears the window's unused widgets and stops
			// the preview, which frees every live instance of the old definition, and only then
			// swaps mParticleData.
			OeGui.ComboBox<OeParticle>(OeParticleManager.Instance().GetArray(), 35, 40, 310, 25, null, null, delegate(OeWidgetList list){
				OeGui.GetCurrentWindow().ClearUnusedWidgets();
				_mPreview.Stop();
				mParticleData = (OeParticle)list.GetSelectedObject();
			});

			SetupMisc();
			SetupOffset();
			SetupFlicker();
			SetupConstant();
			SetupCurve();
			SetupPreview();
			
			// The preview advances and is queued for drawing only while this window is focused, so
			// spawning and particle movement pause when focus moves away. Its box is placed at a
			// fixed offset (875, 50) from the window's top-left corner, 700 by 700 pixels.
			OeWindow currentWindow = OeGui.GetCurrentWindow();
			if(currentWindow.IsFocused()){
				_mPreview.depth = currentWindow.GetDepth();
				_mPreview.x = currentWindow.mBounds.x + 875;
				_mPreview.y = currentWindow.mBounds.y + 50;
				_mPreview.width = 700;
				_mPreview.height = 700;
				_mPreview.Update();
				OeGui.AddDraw(_mPreview);
			}

			OeGui.EndWindow();
		}

		/// <summary>
		/// Preview timing: Interval is the number of Update calls between spawn bursts and Amount
		/// is the particle count per burst, both parsed as integers.
		/// </summary>
		private void SetupPreview()
		{
			OeGui.GroupBox("Preview", 25, 675, 700, 110);
			
			OeGui.Label("Interval", 50, 700);
			OeGui.TextBox(50, 725, 75, 25, OeUtils.ToString(mParticleData.mData.mPreviewInterval), delegate(string text){
				mParticleData.mData.mPreviewInterval = OeUtils.TryParseInt(text);
			});
			
			OeGui.Label("Amount", 150, 700);
			OeGui.TextBox(150, 725, 75, 25, OeUtils.ToString(mParticleData.mData.mPreviewAmount), delegate(string text){
				mParticleData.mData.mPreviewAmount = OeUtils.TryParseInt(text);
			});
			
			if(OeGui.Button("Start / Reset", 250, 690, 125, 25)){
				_mPreview.StartReset();
			}
			
			if(OeGui.Button("Stop", 250, 750, 125, 25)){
				_mPreview.Stop();
			}
		}
		
		/// <summary>
		/// Curve fields per axis: total min/max, min/max rate (parsed as floats), sign and constant
		/// checkboxes, and a Fluctuate sub-group whose interval bounds are parsed as integers.
		/// </summary>
		private void SetupCurve()
		{
			OeGui.GroupBox("Curve", 25, 480, 825, 180);

			OeGui.Label("Total Min.", 100, 500);
			OeGui.Label("Total Max.", 200, 500);
			OeGui.Label("Min. Rate", 300, 500);
			OeGui.Label("Max. Rate", 400, 500);
			
			OeGui.Label("X", 75, 540);
			OeGui.Label("Y", 75, 580);

			OeGui.TextBox(100, 530, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveTotalMinimumX), delegate(string text){
				mParticleData.mData.mCurveTotalMinimumX = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(200, 530, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveTotalMaximumX), delegate(string text){
				mParticleData.mData.mCurveTotalMaximumX = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(300, 530, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveMinimumIncreaseRateX), delegate(string text){
				mParticleData.mData.mCurveMinimumIncreaseRateX = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(400, 530, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveMaximumIncreaseRateX), delegate(string text){
				mParticleData.mData.mCurveMaximumIncreaseRateX = OeUtils.TryParseFloat(text);
			});

			OeGui.TextBox(100, 580, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveTotalMinimumY), delegate(string text){
				mParticleData.mData.mCurveTotalMinimumY = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(200, 580, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveTotalMaximumY), delegate(string text){
				mParticleData.mData.mCurveTotalMaximumY = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(300, 580, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveMinimumIncreaseRateY), delegate(string text){
				mParticleData.mData.mCurveMinimumIncreaseRateY = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(400, 580, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveMaximumIncreaseRateY), delegate(string text){
				mParticleData.mData.mCurveMaximumIncreaseRateY = OeUtils.TryParseFloat(text);
			});

			OeGui.CheckBox("-Const X?", 75, 625, ref mParticleData.mData.mCurveIsOppositeX);
			OeGui.CheckBox("-Const Y?", 200, 625, ref mParticleData.mData.mCurveIsOppositeY);

			OeGui.CheckBox("Rand. Sign X?", 325, 625, ref mParticleData.mData.mCurveIsNegativeX);
			OeGui.CheckBox("Rand. Sign Y?", 475, 625, ref mParticleData.mData.mCurveIsNegativeY);

			OeGui.GroupBox("Fluctuate", 480, 490, 360, 130);
			
			OeGui.CheckBox("Fluctuates?", 500, 515, ref mParticleData.mData.mCurveIsFluctuating);
			OeGui.CheckBox("Reset Rate?", 700, 500, ref mParticleData.mData.mCurveFluctuateResetRate);
			OeGui.CheckBox("Reset Total?", 700, 540, ref mParticleData.mData.mCurveFluctuateResetTotal);
			OeGui.CheckBox("Keep Speed?", 700, 580, ref mParticleData.mData.mCurveFluctuateKeepSpeed);

			OeGui.Label("Intervl Min", 500, 550);
			OeGui.TextBox(500, 575, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveFluctuateIntervalMin), delegate(string text){
				mParticleData.mData.mCurveFluctuateIntervalMin = OeUtils.TryParseInt(text);
			});
			
			OeGui.Label("Intervl Max", 600, 550);
			OeGui.TextBox(600, 575, 75, 25, OeUtils.ToString(mParticleData.mData.mCurveFluctuateIntervalMax), delegate(string text){
				mParticleData.mData.mCurveFluctuateIntervalMax = OeUtils.TryParseInt(text);
			});
		}
		
		/// <summary>
		/// Constant fields: min/max per axis parsed as floats, a random-sign checkbox per axis, and
		/// fluctuation interval bounds parsed as integers.
		/// </summary>
		private void SetupConstant()
		{
			OeGui.GroupBox("Constant", 25, 325, 700, 125);

			OeGui.Label("Min.", 100, 350);
			OeGui.Label("Max.", 200, 350);
			
			OeGui.Label("X", 75, 390);
			OeGui.Label("Y", 75, 430);

			OeGui.TextBox(100, 380, 75, 25, OeUtils.ToString(mParticleData.mData.mConstantMinimumX), delegate(string text){
				mParticleData.mData.mConstantMinimumX = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(200, 380, 75, 25, OeUtils.ToString(mParticleData.mData.mConstantMaximumX), delegate(string text){
				mParticleData.mData.mConstantMaximumX = OeUtils.TryParseFloat(text);
			});

			OeGui.TextBox(100, 420, 75, 25, OeUtils.ToString(mParticleData.mData.mConstantMinimumY), delegate(string text){
				mParticleData.mData.mConstantMinimumY = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(200, 420, 75, 25, OeUtils.ToString(mParticleData.mData.mConstantMaximumY), delegate(string text){
				mParticleData.mData.mConstantMaximumY = OeUtils.TryParseFloat(text);
			});

			OeGui.CheckBox("Rand. Sign X?", 300, 380, ref mParticleData.mData.mConstantIsNegativeX);
			OeGui.CheckBox("Rand. Sign Y?", 300, 420, ref mParticleData.mData.mConstantIsNegativeY);

			OeGui.CheckBox("Fluctuates?", 525, 345, ref mParticleData.mData.mConstantIsFluctuating);
			OeGui.Label("Intervl Min", 525, 385);
			OeGui.TextBox(525, 415, 75, 25, OeUtils.ToString(mParticleData.mData.mConstantFluctuateIntervalMin), delegate(string text){
				mParticleData.mData.mConstantFluctuateIntervalMin = OeUtils.TryParseInt(text);
			});
			OeGui.Label("Intervl Max", 625, 385);
			OeGui.TextBox(625, 415, 75, 25, OeUtils.ToString(mParticleData.mData.mConstantFluctuateIntervalMax), delegate(string text){
				mParticleData.mData.mConstantFluctuateIntervalMax = OeUtils.TryParseInt(text);
			});
		}

		/// <summary>
		/// Offset fields: min/max per axis parsed as floats, plus a random-sign checkbox per axis.
		/// </summary>
		private void SetupOffset()
		{
			OeGui.GroupBox("Offset", 25, 180, 450, 125);

			OeGui.Label("Min.", 100, 200);
			OeGui.Label("Max.", 200, 200);

			OeGui.Label("X", 75, 240);
			OeGui.Label("Y", 75, 280);

			OeGui.TextBox(100, 230, 75, 25, OeUtils.ToString(mParticleData.mData.mOffsetMinimumX), delegate(string text){
				mParticleData.mData.mOffsetMinimumX = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(200, 230, 75, 25, OeUtils.ToString(mParticleData.mData.mOffsetMaximumX), delegate(string text){
				mParticleData.mData.mOffsetMaximumX = OeUtils.TryParseFloat(text);
			});

			OeGui.TextBox(100, 270, 75, 25, OeUtils.ToString(mParticleData.mData.mOffsetMinimumY), delegate(string text){
				mParticleData.mData.mOffsetMinimumY = OeUtils.TryParseFloat(text);
			});
			OeGui.TextBox(200, 270, 75, 25, OeUtils.ToString(mParticleData.mData.mOffsetMaximumY), delegate(string text){
				mParticleData.mData.mOffsetMaximumY = OeUtils.TryParseFloat(text);
			});

			OeGui.CheckBox("Rand. Sign X?", 300, 230, ref mParticleData.mData.mOffsetIsNegativeX);
			OeGui.CheckBox("Rand. Sign Y?", 300, 270, ref mParticleData.mData.mOffsetIsNegativeY);
		}
		
		/// <summary>
		/// Layout is relative to the group's corner (480, 180): Min and Max rows sit 40 and 80
		/// pixels below it, and the Start and Speed columns sit 75 and 150 pixels to its right.
		/// </summary>
		private void SetupFlicker()
		{
			int offX = 480;
			int offY = 180;

			// The Flicker? checkbox sits on the group box's top edge, 250 pixels in from its left.
			OeGui.CheckBox("Flicker?", offX + 250, offY, ref mParticleData.mData.mFlickerIsFlicker);

			OeGui.GroupBox("Flicker", offX, offY, 350, 125);

			int offMinY = offY + 40;
			int offMaxY = offMinY + 40;

			int offStartX = offX + 75;
			int offSpeedX = offStartX + 75;

			OeGui.Label("Min.", offX + 5, offMinY);
			OeGui.Label("Max.", offX + 5, offMaxY);

			OeGui.Label("Start", offStartX, offY);
			OeGui.Label("Speed", offSpeedX, offY);

			OeGui.TextBox(offStartX, offMinY, 50, 25, OeUtils.ToString(mParticleData.mData.mFlickerMinimumStart), delegate(string text){
				mParticleData.mData.mFlickerMinimumStart = OeUtils.TryParseInt(text);
			});
			OeGui.TextBox(offSpeedX, offMinY, 50, 25, OeUtils.ToString(mParticleData.mData.mFlickerMinimumSpeed), delegate(string text){
				mParticleData.mData.mFlickerMinimumSpeed = OeUtils.TryParseInt(text);
			});

			OeGui.TextBox(offStartX, offMaxY, 50, 25, OeUtils.ToString(mParticleData.mData.mFlickerMaximumStart), delegate(string text){
				mParticleData.mData.mFlickerMaximumStart = OeUtils.TryParseInt(text);
			});
			OeGui.TextBox(offSpeedX, offMaxY, 50, 25, OeUtils.ToString(mParticleData.mData.mFlickerMaximumSpeed), delegate(string text){
				mParticleData.mData.mFlickerMaximumSpeed = OeUtils.TryParseInt(text);
			});
		}

		/// <summary>
		/// Name, save and create controls, texture settings, blending, extra passes, loop point and
		/// particle lifetime.
		/// </summary>
		private void SetupMisc()
		{
			OeGui.GroupBox("Misc.", 25, 10, 825, 165);

			OeGui.Label("Name", 75, 80);
			// Renaming edits a clone from CreateSaverClone, not the current object, so the object
			// already listed in the manager keeps its old name. The new name is upper-cased:
			// typing "spark" stores "SPARK".
			OeGui.TextBox(75, 100, 250, 25, mParticleData.GetFileName(), delegate(string text){
				mParticleData = (OeParticle)mParticleData.CreateSaverClone();
				mParticleData.SetFileName(text.ToUpperInvariant());
			});

			if(OeGui.Button("Save (Ctrl-S)", 75, 140, 125, 25)){
				ParticleKingSave();
			}
			if(OeGui.Button("Create New", 350, 140, 100, 25)){
				// Unused widgets are cleared before the fresh OeParticle replaces the old one.
				OeGui.GetCurrentWindow().ClearUnusedWidgets();
				mParticleData = new OeParticle();
			}

			OeGui.GroupBox("Texture", 350, 20, 500, 110);

			OeGui.Label("Depth", 370, 80);
			OeGui.TextBox(370, 100, 75, 25, OeUtils.ToString(mParticleData.mData.mTextureDepth), delegate(string text){
				mParticleData.mData.mTextureDepth = OeUtils.TryParseFloat(text);
			});

			OeGui.Label("Flip Speed", 470, 80);
			OeGui.TextBox(470, 100, 75, 25, OeUtils.ToString(mParticleData.mData.mTextureFlipSpeed), delegate(string text){
				mParticleData.mData.mTextureFlipSpeed = OeUtils.TryParseInt(text);
				// Changing the flip speed frees all live preview particles, but the preview keeps
				// running, so the next bursts use the new value.
				_mPreview.Clear();
			});

			if(OeGui.CheckBox("Is Animation?", 570, 100, ref mParticleData.mData.mTextureIsAnimation)){
				_mPreview.Clear();
			}

			OeGui.Label("Scaler", 710, 80);
			OeGui.TextBox(710, 100, 75, 25, OeUtils.ToString(mParticleData.mData.mScaler), delegate(string text){
				// Any value of zero or below is clamped to 1: "0" and "-3" both store 1.
				mParticleData.mData.mScaler = OeUtils.TryParseInt(text);

				if(mParticleData.mData.mScaler <= 0){
					mParticleData.mData.mScaler = 1;
				}
			});

			OeGui.CheckBox("Animation Stop?", 720, 20, ref mParticleData.mData.mTextureDoesAnimationStop);
			OeGui.CheckBox("Is Blend State Additive?", 900, 10, ref mParticleData.mData.mIsBlendStateAdditive);

			OeGui.Label("Extra Passes", 1150, 10);
			OeGui.TextBox(1270, 10, 75, 25, OeUtils.ToString(mParticleData.mData.mExtraPasses), delegate(string text){
				mParticleData.mData.mExtraPasses = OeUtils.TryParseInt(text);
			});

			OeGui.Label("Loop Point", 720, 40);
			OeGui.TextBox(720, 60, 75, 25, OeUtils.ToString(mParticleData.mData.mTextureLoopPoint), delegate(string text){
				mParticleData.mData.mTextureLoopPoint = OeUtils.TryParseInt(text);
			});

			OeGui.Label("TTL Min", 475, 145);
			// Changing either TTL bound also frees the live preview particles, so no instance
			// built from the old lifetime range remains on screen.
			OeGui.TextBox(550, 140, 75, 25, OeUtils.ToString(mParticleData.mData.mMiscTTLMin), delegate(string text){
				mParticleData.mData.mMiscTTLMin = OeUtils.TryParseInt(text);
				_mPreview.Clear();
			});

			OeGui.Label("TTL Max", 650, 145);
			OeGui.TextBox(725, 140, 75, 25, OeUtils.ToString(mParticleData.mData.mMiscTTLMax), delegate(string text){
				mParticleData.mData.mMiscTTLMax = OeUtils.TryParseInt(text);
				_mPreview.Clear();
			});

			// The preselected entry is the sheet looked up by the current texture name. A null
			// selection is ignored, and otherwise the sheet's name is stored and the preview is
			// cleared.
			OeGui.ComboBox<OeSheet>(OeSheetManager.Instance().GetArray(), 360, 40, 350, 25, null, OeSheetManager.Instance().GetSheet(mParticleData.mData.mTextureName), delegate(OeWidgetList list){
				if(list.GetSelectedObject() != null){
					mParticleData.mData.mTextureName = ((OeSheet)list.GetSelectedObject()).GetName();
					_mPreview.Clear();
				}
			});
		}

		/// <summary>
		/// Works only while this window is focused. After Save, the definition is added to the
		/// manager's array only when the manager has no entry under its file name. A renamed clone
		/// is therefore registered as a new entry, while a re-saved existing one is not added
		/// twice.
		/// </summary>
		private void ParticleKingSave()
		{
			if(OeGui.IsCurrentWindowFocused()){
				mParticleData.Save();

				if(OeParticleManager.Instance().GetParticleData(mParticleData.GetFileName()) == null){
					OeParticleManager.Instance().GetArray().Add(mParticleData);
				}

				OeAudioManager.Instance().PlaySound("editorSave");
			}
		}
		
		/// <summary>
		/// Draws into the HUD a bordered box where instances of the edited definition spawn at the
		/// center and run until complete. x, y, width, height and depth are written by the window
		/// before each Update.
		/// </summary>
		private class OePreviewParticles : OeDrawHud
		{
			public int x;
			public int y;
			public int width;
			public int height;
			public float depth;
			
			/// <summary>
			/// Back-reference used to read the parent's current mParticleData on every update, so
			/// the preview follows swaps and edits.
			/// </summary>
			public OeWindowParticleKing _mParent;
			private OeList<OeParticleInstance> _mParticles;
			/// <summary>
			/// Counts Update calls since the last burst.
			/// </summary>
			private int _mCounterInterval;
			private bool _mStopped;

			public OePreviewParticles(OeWindowParticleKing parent)
			{
				_mParent = parent;
				_mParticles = new OeList<OeParticleInstance>();
				_mStopped = true;
			}
			
			/// <summary>
			/// Each running update advances the counter, spawns a burst when it reaches the
			/// interval, advances every live instance, then drops the completed ones. With interval
			/// 10, a burst spawns on every tenth update.
			/// </summary>
			public void Update()
			{
				if(_mStopped){
					return;
				}

				OeParticle particle = _mParent.mParticleData;
				
				_mCounterInterval ++;
				if(_mCounterInterval >= particle.mData.mPreviewInterval){
					// With an empty texture name nothing spawns and the counter is not reset, so
					// it keeps growing and a burst fires on the first update after a texture is
					// chosen.
					if(!particle.mData.mTextureName.Equals("")){
						for(int i = 0; i < particle.mData.mPreviewAmount; i ++){
							OeParticleInstance newParticle = new OeParticleInstance();
							// Every instance spawns at the box center: with x = 100 and width =
							// 700, the spawn x is 100 + 350 = 450.
							newParticle.Setup(particle, x + width / 2, y + height / 2);
							_mParticles.Add(newParticle);
						}
						
						_mCounterInterval = 0;
					}
				}
				
				for(int i = 0; i < _mParticles.Count; i ++){
					_mParticles[i].Update();
				}
				
				for(int i = 0; i < _mParticles.Count; i ++){
					if(_mParticles[i].IsComplete()){
						_mParticles.RemoveAt(i);
						// Stepping back after RemoveAt keeps the element that shifted into index i
						// from being skipped.
						i --;
					}
				}
			}
			
			public void Stop()
			{
				Clear();
				_mStopped = true;
			}
			
			/// <summary>
			/// The counter is preset to the interval, so the first Update after this increments it
			/// to interval + 1 and spawns a burst immediately rather than after a full interval.
			/// </summary>
			public void StartReset()
			{
				Clear();
				_mCounterInterval = _mParent.mParticleData.mData.mPreviewInterval;
				_mStopped = false;
			}
			
			/// <summary>
			/// Hands each live instance back to OeParticleManager through FreeParticle before
			/// emptying the list. Stop, StartReset and several editor callbacks rely on this.
			/// </summary>
			public void Clear()
			{
				for(int i = 0; i < _mParticles.Count; i ++){
					OeParticleManager.Instance().FreeParticle(_mParticles[i]);
				}
				
				_mParticles.Clear();
			}

			public void DrawHud(OeSpriteBatch spriteBatch)
			{
				// The box outline is drawn at the window's depth. Each particle has
				// mInfluencedDepth set to 1 just before it is drawn with the current step length.
				OeDrawTool.DrawRectangle(spriteBatch, OeColor.CORNFLOWER_BLUE, depth, x, y, width, height, 0, false);

				for(int i = 0; i < _mParticles.Count; i ++){
					OeParticleInstance particle = _mParticles[i];
					particle.mInfluencedDepth = 1;
					particle.Draw(spriteBatch, OeGlobals.GetStepLength());
				}
			}
		}
	}
}
