/*
 * Editor panel that keeps a 15x15 grid of palette colors and two working color slots, and shows
 * the drawing tool settings as widgets. The constructor builds the widgets in Setup. It then fills
 * the grid with random colors, lays the NES color table over it, and lets a saved palette file
 * replace every cell. Each Update reads the bracket keys, Q and the left mouse button to change
 * the brush size, the active slot and the selected cell, then copies the combo values into
 * OeConfigFileEditor. Widget callbacks read and write OeConfigFileEditor statics directly, so the
 * config is the state this window shares with the drawing code.
 */
using Microsoft.Xna.Framework;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;
using System.IO;

namespace AlreNo.Editor
{
	class OeEditorWindowColorPicker : OeEditorWindow
	{
		public const string NAME = "COLOR_PICKER";

		/// <summary>
		/// Its value is copied to EDITOR_DRAW_BRUSH_SIZE at the end of every Update, and the
		/// bracket keys step it up or down.
		/// </summary>
		public OeEditorWindowComponentComboBox<OeInt> mComboBrushSize;
		/// <summary>
		/// Copied to EDITOR_DRAW_MOVE_SPEED at the end of every Update; Setup starts it at 10.
		/// </summary>
		public OeEditorWindowComponentComboBox<OeInt> mComboSpeed;

		/// <summary>
		/// 0 - current color. 1 - other option
		/// </summary>
		public int mCurrent;

		/// <summary>
		/// The position of the selected color in the palette grid
		/// </summary>
		public OePoint mPointColor;
		/// <summary>
		/// Two working colors indexed by mCurrent. GetColor, UpdateColor and SetColor touch only
		/// the active slot, so the other slot keeps its color until Q switches to it.
		/// </summary>
		public Color[] mColor;

		/// <summary>
		/// The tile color that is selected
		/// A 15x15 grid
		/// </summary>
		public Color[,] mColors;

		public OeEditorWindowColorPicker(OeEditor editor)
			: base(NAME, editor, 300, 750)
		{

			_mBoundPart = 6;
			_mDisableTransparency = true;
			this.mPointColor = new OePoint();
			// Setup runs before mColors and mColor exist. The text box callbacks it registers read
			// mColor through GetColor, so they must not run before the end of this constructor.
			Setup();

			// Fill order matters: random colors first, then the NES table overwrites the cells it
			// covers, then LoadPalette overwrites every cell if the palette file exists. Random
			// colors therefore survive only outside the NES table, and only when no saved file
			// exists.
			this.mColors = new Color[15, 15];
			OeRandom rand = OeGlobals.SHARED_RANDOM;
			for (int x = 0; x < mColors.GetLength(0); x++)
			{
				for (int y = 0; y < mColors.GetLength(1); y++)
				{
					// Alpha is fixed at 1, so the random cells are opaque.
					this.mColors[x, y] = new Color(rand.NextFloat(), rand.NextFloat(), rand.NextFloat(), 1);
				}
			}

			OeColor[,] NES_COLORS = OeColor.NES_COLORS;
			for (int x = 0; x < NES_COLORS.GetLength(0); x++)
			{
				for (int y = 0; y < NES_COLORS.GetLength(1); y++)
				{
					this.mColors[x, y] = NES_COLORS[x, y].ToColor();
				}
			}

			LoadPalette();

			// Both slots start as the top-left cell. This comes after LoadPalette so that a saved
			// palette decides that color.
			mColor = new Color[2];
			mColor[0] = mColors[0, 0];
			mColor[1] = mColors[0, 0];
		}

		/// <summary>
		/// 1 of RGBA is true
		/// </summary>
		public void SetRGBA(string s, bool r, bool g, bool b, bool a)
		{
			// val replaces exactly the channels whose flag is true, and the other channels keep
			// the selected cell's values. For example, a cell of (10, 20, 30, 255) given "200"
			// with only g set becomes (10, 200, 30, 255).
			byte val = OeUtils.TryParseByte(s, 0);
			Color col = GetColorAtPoint();
			mColors[mPointColor.x, mPointColor.y] = new Color(r ? val : col.R, g ? val : col.G, b ? val : col.B, a ? val : col.A);
			// The edit lands in the palette cell, so UpdateColor copies it into the active slot,
			// where the swatch and the text boxes read it.
			UpdateColor();
		}

		public Color GetColorAtPoint()
		{
			return mColors[mPointColor.x, mPointColor.y];
		}

		public void SavePalette()
		{
			// Writes to the same path that LoadPalette reads from.
			OeTextWriter write = new OeTextWriter(OeGlobals.CreateFileHandle("data/misc/palette.txt"));

			// Writes four bytes per cell (R, G, B, A) with x as the outer loop, so 15x15 cells
			// give 900 bytes before the end marker.
			for (int x = 0; x < mColors.GetLength(0); x++)
			{
				for (int y = 0; y < mColors.GetLength(1); y++)
				{
					Color col = mColors[x, y];
					write.WriteByte(col.R);
					write.WriteByte(col.G);
					write.WriteByte(col.B);
					write.WriteByte(col.A);
				}
			}

			write.WriteEOF();
			write.Close();
		}

		public void LoadPalette()
		{
			FileInfo file = OeGlobals.CreateFileHandle("data/misc/palette.txt");
			// Without the file, the grid keeps the random and NES colors the constructor set.
			if (file.Exists)
			{
				OeTextReader reader = new OeTextReader(file);
				// Reads cells in the same x-outer, y-inner, RGBA order that SavePalette writes.
				// Changing either method's loop order without the other misplaces every color in
				// existing palette files.
				for (int x = 0; x < mColors.GetLength(0); x++)
				{
					for (int y = 0; y < mColors.GetLength(1); y++)
					{
						byte r = reader.ReadByte();
						byte g = reader.ReadByte();
						byte b = reader.ReadByte();
						byte a = reader.ReadByte();
						mColors[x, y] = new Color(r, g, b, a);
					}
				}
			}
		}

		public void Setup()
		{
			// Labels 1 and 2 sit 20 px above the two swatches that DrawHud paints at (10, 320) and
			// (60, 320).
			AddComponent(new OeEditorWindowComponentLabel(this, "1", 10, 300));
			AddComponent(new OeEditorWindowComponentLabel(this, "2", 60, 300));
			AddComponent(new OeEditorWindowComponentLabel(this, "R", 10, 350));
			// The pre-update callback shows the active slot's channel, and the action writes that
			// channel into the selected palette cell through SetRGBA. The G, B and A boxes below
			// repeat this, each with its own flag set.
			OeEditorWindowComponentTextBox r = new OeEditorWindowComponentTextBox(this, 10, 370, 30, 25);
			r.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				text.SetString(OeUtils.ToString(GetColor().R));
			});
			r.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				SetRGBA(text.GetString(), true, false, false, false);
			});
			AddComponent(r);

			AddComponent(new OeEditorWindowComponentLabel(this, "G", 50, 350));
			OeEditorWindowComponentTextBox g = new OeEditorWindowComponentTextBox(this, 50, 370, 30, 25);
			g.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				text.SetString(OeUtils.ToString(GetColor().G));
			});
			g.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				SetRGBA(text.GetString(), false, true, false, false);
			});
			AddComponent(g);

			AddComponent(new OeEditorWindowComponentLabel(this, "B", 90, 350));
			OeEditorWindowComponentTextBox b = new OeEditorWindowComponentTextBox(this, 90, 370, 30, 25);
			b.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				text.SetString(OeUtils.ToString(GetColor().B));
			});
			b.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				SetRGBA(text.GetString(), false, false, true, false);
			});
			AddComponent(b);

			AddComponent(new OeEditorWindowComponentLabel(this, "A", 130, 350));
			OeEditorWindowComponentTextBox a = new OeEditorWindowComponentTextBox(this, 130, 370, 30, 25);
			a.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				text.SetString(OeUtils.ToString(GetColor().A));
			});
			a.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentTextBox text = (OeEditorWindowComponentTextBox)caller;
				SetRGBA(text.GetString(), false, false, false, true);
			});
			AddComponent(a);

			OeEditorWindowComponentButton save = new OeEditorWindowComponentButton(this, "Save (F9)", 10, 400, 150, 25);
			// The action saves through the editor part at index 6, cast to OeEditorPartDraw, then
			// plays the save sound.
			save.SetActionPerformed((caller) =>
			{
				((OeEditorPartDraw)_mEditor.GetEditorPart(6)).SaveHotTilesetTexture();
				OeAudioManager.Instance().PlaySound("editorSave");
			});
			AddComponent(save);

			OeEditorWindowComponentButton saveP = new OeEditorWindowComponentButton(this, "Save Palette", 10, 440, 150, 25);
			saveP.SetActionPerformed((caller) =>
			{
				SavePalette();
			});
			AddComponent(saveP);

			OeEditorWindowComponentCheckbox grid = new OeEditorWindowComponentCheckbox(this, "Show Draw Grid?", 10, 480);
			// Each checkbox below mirrors one config flag: the pre-update copies the flag into the
			// box and the action copies the box back. Changes made elsewhere, such as by hotkeys,
			// therefore show up here.
			grid.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_SHOW_GRID);
			});
			grid.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				OeConfigFileEditor.EDITOR_DRAW_SHOW_GRID = c.IsPressed();
			});
			AddComponent(grid);

			OeEditorWindowComponentCheckbox blackGrid = new OeEditorWindowComponentCheckbox(this, "Grid White?", 10, 520);
			blackGrid.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_GRID_BLACK);
			});
			blackGrid.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				OeConfigFileEditor.EDITOR_DRAW_GRID_BLACK = c.IsPressed();
			});
			AddComponent(blackGrid);

			OeEditorWindowComponentCheckbox showSelectGrid = new OeEditorWindowComponentCheckbox(this, "Show Select?", 10, 700);
			showSelectGrid.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_SHOW_SELECT_RECTANGLE);
			});
			showSelectGrid.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				OeConfigFileEditor.EDITOR_DRAW_SHOW_SELECT_RECTANGLE = c.IsPressed();
			});
			AddComponent(showSelectGrid);

			// The tool boxes act as a radio group over EDITOR_DRAW_OPERATION: 0 brush, 1 dropper,
			// 2 eraser, 3 bucket, 4 line, 5 tile copy and, further down, 6 select. A box shows
			// pressed only when the operation equals its number.
			OeEditorWindowComponentCheckbox brush = new OeEditorWindowComponentCheckbox(this, "Brush (B)", 180, 310);
			brush.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 0);
			});
			brush.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				// Writes only when pressed, so unchecking the active tool leaves the operation
				// unchanged, and its pre-update shows it pressed again.
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 0;
			});
			AddComponent(brush);

			OeEditorWindowComponentCheckbox colorPicker = new OeEditorWindowComponentCheckbox(this, "Dropper (I)", 180, 350);
			colorPicker.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 1);
			});
			colorPicker.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 1;
			});
			AddComponent(colorPicker);

			OeEditorWindowComponentCheckbox eraser = new OeEditorWindowComponentCheckbox(this, "Eraser (F)", 180, 390);
			eraser.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 2);
			});
			eraser.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 2;
			});
			AddComponent(eraser);

			OeEditorWindowComponentCheckbox fill = new OeEditorWindowComponentCheckbox(this, "Bucket (G)", 180, 430);
			fill.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 3);
			});
			fill.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 3;
			});
			AddComponent(fill);

			OeEditorWindowComponentCheckbox line = new OeEditorWindowComponentCheckbox(this, "Line (L)", 180, 470);
			line.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 4);
			});
			line.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 4;
			});
			AddComponent(line);

			OeEditorWindowComponentCheckbox copy = new OeEditorWindowComponentCheckbox(this, "Tile Copy (T)", 180, 510);
			copy.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 5);
			});
			copy.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 5;
			});
			AddComponent(copy);

			// The flip flags are independent booleans, not part of the operation group.
			OeEditorWindowComponentCheckbox flipX = new OeEditorWindowComponentCheckbox(this, "Flip X? (Z)", 180, 550);
			flipX.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X);
			});
			flipX.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X = c.IsPressed();
			});
			AddComponent(flipX);

			OeEditorWindowComponentCheckbox flipY = new OeEditorWindowComponentCheckbox(this, "Flip Y? (X)", 180, 590);
			flipY.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y);
			});
			flipY.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y = c.IsPressed();
			});
			AddComponent(flipY);

			AddComponent(new OeEditorWindowComponentLabel(this, "Rotate (R)", 180, 620));
			OeEditorWindowComponentTextBox rotate = new OeEditorWindowComponentTextBox(this, 180, 640, 50, 25);
			rotate.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentTextBox c = (OeEditorWindowComponentTextBox)caller;
				c.SetString(OeUtils.ToString(OeConfigFileEditor.EDITOR_DRAW_COPY_ROTATE));
			});
			rotate.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentTextBox c = (OeEditorWindowComponentTextBox)caller;
				// The typed text goes through TryParseInt straight into the rotate setting. The
				// pre-update then refreshes the box from the config.
				OeConfigFileEditor.EDITOR_DRAW_COPY_ROTATE = OeUtils.TryParseInt(c.GetString());
			});
			AddComponent(rotate);

			OeEditorWindowComponentCheckbox select = new OeEditorWindowComponentCheckbox(this, "Select (M)", 180, 670);
			select.SetPreUpdate((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				c.SetIsPressed(OeConfigFileEditor.EDITOR_DRAW_OPERATION == 6);
			});
			select.SetActionPerformed((caller) =>
			{
				OeEditorWindowComponentCheckbox c = (OeEditorWindowComponentCheckbox)caller;
				if (c.IsPressed()) OeConfigFileEditor.EDITOR_DRAW_OPERATION = 6;
			});
			AddComponent(select);

			// Move speeds run 1..10 and brush sizes 1..23.
			OeList<OeInt> moveSpeeds = new OeList<OeInt>();
			for (int i = 1; i < 11; i++)
			{
				moveSpeeds.Add(new OeInt(i));
			}

			OeList<OeInt> brushSizes = new OeList<OeInt>();
			for (int i = 1; i < 24; i++)
			{
				brushSizes.Add(new OeInt(i));
			}

			AddComponent(new OeEditorWindowComponentLabel(this, "Brush Size", 10, 550));
			mComboBrushSize = new OeEditorWindowComponentComboBox<OeInt>(this, brushSizes, 10, 570, 150, 25);
			// The brush combo starts at 1 and the speed combo at 10, the first and last entries of
			// their lists.
			mComboBrushSize.SetSelectedObject(new OeInt(1));
			AddComponent(mComboBrushSize);

			AddComponent(new OeEditorWindowComponentLabel(this, "Move Speed", 10, 600));
			mComboSpeed = new OeEditorWindowComponentComboBox<OeInt>(this, moveSpeeds, 10, 620, 150, 25);
			mComboSpeed.SetSelectedObject(new OeInt(10));
			AddComponent(mComboSpeed);
		}

		public Color[,] GetColors()
		{
			return mColors;
		}


		public override void Update()
		{
			base.Update();
			// brushSize is the combo value at the start of the frame. The left bracket lowers it
			// only while the result stays above 0, so at size 1 it computes 0 and the selection
			// stays at 1.
			int brushSize = mComboBrushSize.GetSelectedObject().mValue;
			if (OeInput.KEY_LEFT_BRACKET.IsTapped())
			{
				brushSize--;
				if (brushSize > 0)
				{
					mComboBrushSize.SetSelectedObject(new OeInt(brushSize));
				}
			}

			if (OeInput.KEY_RIGHT_BRACKET.IsTapped())
			{
				brushSize++;
				// This lets the combo be asked for 24, which is outside brushSizes (1..23).
				if (brushSize < 25)
				{
					mComboBrushSize.SetSelectedObject(new OeInt(mComboBrushSize.GetSelectedObject().mValue + 1));
				}
			}

			if (OeInput.KEY_Q.IsTapped())
			{
				// Q toggles the active slot 0 -> 1 -> 0.
				mCurrent++;
				if (mCurrent > 1)
				{
					mCurrent = 0;
				}
			}

			int width = COLOR_SIZE;
			int height = COLOR_SIZE;
			// While the button is held, every cell is hit-tested against the window-relative
			// mouse, so dragging keeps reselecting. With 20 px cells, a mouse at (45, 10) lies in
			// x 40..59 and y 0..19, so cell (2, 0) is selected and copied into the active slot.
			if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
			{
				for (int x = 0; x < GetColors().GetLength(0); x++)
				{
					for (int y = 0; y < GetColors().GetLength(1); y++)
					{
						if (OeRectangle.Contains(x * width, y * height, width, height, GetRelativeMouseX(), GetRelativeMouseY()))
						{
							mPointColor.x = x;
							mPointColor.y = y;
							UpdateColor();
						}
					}
				}
			}
			else
			{
				// When the button is up, the inherited drag flag is cleared.
				_mIsDragging = false;
			}

			// Pushed every frame, so the drawing code sees the current combo values through the
			// config, including bracket-key changes made this frame.
			OeConfigFileEditor.EDITOR_DRAW_BRUSH_SIZE = mComboBrushSize.GetSelectedObject().mValue;
			OeConfigFileEditor.EDITOR_DRAW_MOVE_SPEED = mComboSpeed.GetSelectedObject().mValue;
		}

		public void UpdateColor()
		{
			// Copies the selected cell into the active slot only.
			mColor[mCurrent] = GetColors()[mPointColor.x, mPointColor.y];
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			base.DrawHud(spriteBatch);
			float depth = GetMyDepth();
			int width = COLOR_SIZE;
			int height = COLOR_SIZE;
			for (int x = 0; x < GetColors().GetLength(0); x++)
			{
				for (int y = 0; y < GetColors().GetLength(1); y++)
				{
					// Cells are laid out from the window origin at COLOR_SIZE pitch, the same
					// boxes that Update hit-tests.
					OeDrawTool.DrawRectangle(spriteBatch, new OeColor(GetColors()[x, y]), depth + 0.01f, GetX() + x * width, GetY() + y * height, width, height, 0, false);
				}
			}

			// The selection outline is 2 px thick and drawn at a fixed depth of 1, not relative to
			// the window depth.
			OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.MAGENTA, 1, GetX() + mPointColor.x * width, GetY() + mPointColor.y * height, width, height, 0, false, 2);
			// The active slot gets a magenta frame border pixels outside its swatch. For slot 0
			// with COLOR_SIZE 20, that is a 26x26 frame at (7, 317) from the window origin.
			int border = 3;
			int drawCurrentX = GetX() + 10;
			int drawCurrentY = GetY() + 320;
			if (mCurrent == 0)
			{
				OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.MAGENTA, depth + 0.01f, drawCurrentX - border, drawCurrentY - border, COLOR_SIZE + border * 2, COLOR_SIZE + border * 2, 0, false, 1);
			}
			OeDrawTool.DrawRectangle(spriteBatch, new OeColor(mColor[0]), depth + 0.01f, drawCurrentX, drawCurrentY, COLOR_SIZE, COLOR_SIZE, 0, false);

			// Slot 1's swatch sits 50 px right of slot 0's, under label 2.
			int drawOtherX = GetX() + 10 + 50;
			int drawOtherY = GetY() + 320;
			if (mCurrent == 1)
			{
				OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.MAGENTA, depth + 0.01f, drawOtherX - border, drawOtherY - border, COLOR_SIZE + border * 2, COLOR_SIZE + border * 2, 0, false, 1);
			}
			OeDrawTool.DrawRectangle(spriteBatch, new OeColor(mColor[1]), depth + 0.01f, drawOtherX, drawOtherY, COLOR_SIZE, COLOR_SIZE, 0, false);
		}

		public Color GetColor()
		{
			return mColor[mCurrent];
		}

		public void SetColor(Color color)
		{
			// Sets the active slot, then moves the selection to the first exactly equal RGBA cell
			// in x-outer, y-inner order. With no match, the selection stays where it was, so a
			// later UpdateColor copies that older cell back into the slot.
			mColor[mCurrent] = color;
			for (int x = 0; x < mColors.GetLength(0); x++)
			{
				for (int y = 0; y < mColors.GetLength(1); y++)
				{
					if (color.Equals(mColors[x, y]))
					{
						mPointColor.x = x;
						mPointColor.y = y;
						return;
					}
				}
			}
		}

		public override int GetMinimizeOrderNumber()
		{
			return 7;
		}

		/// <summary>
		/// Pixel size of each palette cell and swatch, shared by hit-testing in Update and by
		/// drawing in DrawHud. At the default 20, the 15 cells span 300 px.
		/// </summary>
		public static int COLOR_SIZE = 20;
	}
}
