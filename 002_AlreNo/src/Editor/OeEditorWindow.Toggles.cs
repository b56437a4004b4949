/*
 * Builds two panels of checkboxes, each tied to one static flag in the editor config class, plus a
 * button that turns on every layer. Every checkbox gets a pair of callbacks: the first copies the
 * flag into the checkbox and the second copies the checkbox state back into the flag, so the flag,
 * not the window, holds the value. The full panel covers copying, visibility, game, camera,
 * autosave, deletion and ten per-layer visibility flags, while the mini panel repeats the six copy
 * flags and tile info. Both panels write the same static fields, so a change made in one is the
 * value the other reads.
 */
using AlreNo.Utils;
using AlreNo.Globals;

namespace AlreNo.Editor
{
	internal class OeEditorWindowToggles : OeEditorWindow
	{
		/// <summary>
		/// A height of 990 leaves room for the last left-column checkbox at y 960, and a width of
		/// 280 leaves 180 pixels to the right of the second column at x 100.
		/// </summary>
		public OeEditorWindowToggles(OeEditor editor) : base("TOGGLES", editor, 280, 990)
		{
			_mDisableTransparency = true;
			// Drops any components the base constructor may have added, so the window holds only
			// what Setup builds.
			_mComponents.Clear();

			Setup();
		}

		/// <summary>
		/// Adds nothing to the base drawing.
		/// </summary>
		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			// Note, always call base.DrawHud() first and call all Sprites / Text of that window
			base.DrawHud(spriteBatch);
		}

		/// <summary>
		/// Lays out a left column at x 10 stepping 30 pixels down from y 10. In that column the
		/// layer checkboxes fill y 340 to 610, the Show All button sits at 650, and the game,
		/// camera and other options run from 690 to 960. A second column at x 100 holds four more
		/// checkboxes between y 420 and 540, level with the middle of the layer rows.
		/// </summary>
		public void Setup()
		{
			// This pattern repeats below: the first lambda loads the checkbox from the flag and
			// the second stores the checkbox back into it. The cast assumes the caller is the
			// checkbox itself, so attaching these lambdas to another component type would throw
			// InvalidCastException.
			AddCheckbox("Copy Collision?", 10, 10,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_COLLISION);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_COLLISION = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Tiles?", 10, 40,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_TILES);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_TILES = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Layer Only?", 10, 70,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Things?", 10, 100,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_THINGS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_THINGS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Props?", 10, 130,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_PROPS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_PROPS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Cameras?", 10, 160,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_CAMERAS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_CAMERAS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// Visibility flags for each kind of level content; the key names in these labels are
			// text only, and this window handles no keys.
			AddCheckbox("Show Collision? (Num8)", 10, 190,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_COLLISION);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_COLLISION = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Show Tiles? (Num7)", 10, 220,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_TILES);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_TILES = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Show Things? (Num6)", 10, 250,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_THINGS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_THINGS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Show Props? (Num5)", 10, 280,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_PROPS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_PROPS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// The button has no first callback, so it only writes: it sets every entry of the
			// layer array to true. The layer checkboxes are not touched directly and see the
			// change only through their own loading callbacks.
			AddButton("Show All", 10, 650, 100, 25, null, (OeEditorWindowComponent caller) =>
			{
				// Walks the whole array length, not just the ten checkboxes, so any extra layers
				// are turned on too.
				for (int i = 0; i < OeConfigFileEditor.EDITOR_SHOW_LAYER.Length; i++)
				{
					OeConfigFileEditor.EDITOR_SHOW_LAYER[i] = true;
				}
			});

			// Game view and camera toggles start at y 690, below the button.
			AddCheckbox("Show Game? (Ctrl+Num5)", 10, 690,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_GAME);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_GAME = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Suspend Game? (Ctrl+Num6)", 10, 720,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SUSPEND_GAME);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SUSPEND_GAME = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Show Grid? (Ctrl+Num7)", 10, 750,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_GRID);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_GRID = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Use Game Cam? (Ctrl+Num8)", 10, 780,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_USE_GAME_CAMERA);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_USE_GAME_CAMERA = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// Autosave sits with the game and camera options; this window only stores the flag.
			AddCheckbox("Editor Autosave?", 10, 810,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_AUTO_SAVE);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_AUTO_SAVE = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// Deletion flags, separate from the copy flags at the top.
			AddCheckbox("Delete Collision?", 10, 840,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_DELETE_COLLISION);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_DELETE_COLLISION = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Delete Tiles?", 10, 870,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_DELETE_TILES);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_DELETE_TILES = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Delete Things?", 10, 900,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_DELETE_THINGS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_DELETE_THINGS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Delete Props?", 10, 930,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_DELETE_PROPS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_DELETE_PROPS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Disable Tileset Refresh?", 10, 960,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_DISABLE_TILESET_REFRESH);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_DISABLE_TILESET_REFRESH = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// Start of the second column at x 100.
			AddCheckbox("Magenta?", 100, 420,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_USE_MAGENTA);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_USE_MAGENTA = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Strict Camera?", 100, 460,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_STRICT_CAMERA);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_STRICT_CAMERA = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Show Tile Info?", 100, 500,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_TILE_INFO);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_TILE_INFO = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Show Camera?", 100, 540,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_CAMERA);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_CAMERA = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// One checkbox per layer index from 0 to 9; EDITOR_SHOW_LAYER needs at least ten
			// entries, otherwise the lambdas throw IndexOutOfRangeException when they are called.
			for (int i = 0; i < 10; i++)
			{
				Add(i);
			}
		}

		/// <summary>
		/// Kept as a separate method so each pair of lambdas captures its own parameter i. Written
		/// inline in the for loop, they would share the single loop variable and all see 10 once
		/// the loop ends, which is out of range.
		/// </summary>
		public void Add(int i)
		{
			// Row y is 340 + 30 * i, so layer 0 is at 340 and layer 9 at 610.
			AddCheckbox("Layer " + i, 10, (340 + (30 * i)),
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_LAYER[i]);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_LAYER[i] = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);
		}

		public override int GetMinimizeOrderNumber()
		{
			// Order value handed to the base class; the other windows here use 7, 8 and 9.
			return 0;
		}
	}

	/// <summary>
	/// Short panel whose copy checkboxes sit at the same x and y as in the full panel and write the
	/// same flags.
	/// </summary>
	internal class OeEditorWindowTogglesMini : OeEditorWindow
	{
		/// <summary>
		/// A size of 200 by 220 fits seven rows of 30 pixels, the last at y 190.
		/// </summary>
		public OeEditorWindowTogglesMini(OeEditor editor) : base("MINI", editor, 200, 220)
		{
			_mDisableTransparency = true;
			// Cleared for the same reason as in the full panel.
			_mComponents.Clear();

			Setup();
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			// Note, always call base.DrawHud() first and call all Sprites / Text of that window
			base.DrawHud(spriteBatch);
		}

		public void Setup()
		{
			AddCheckbox("Copy Collision?", 10, 10,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_COLLISION);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_COLLISION = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Tiles?", 10, 40,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_TILES);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_TILES = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Layer Only?", 10, 70,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Things?", 10, 100,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_THINGS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_THINGS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Props?", 10, 130,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_PROPS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_PROPS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			AddCheckbox("Copy Cameras?", 10, 160,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_COPY_CAMERAS);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_COPY_CAMERAS = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);

			// The label is shorter, but this writes the same EDITOR_SHOW_TILE_INFO flag as the
			// full panel's Show Tile Info? checkbox at x 100, y 500.
			AddCheckbox("Tile Info?", 10, 190,
				(OeEditorWindowComponent caller) =>
				{
					((OeEditorWindowComponentCheckbox)caller).SetIsPressed(OeConfigFileEditor.EDITOR_SHOW_TILE_INFO);
				},
				(OeEditorWindowComponent caller) =>
				{
					OeConfigFileEditor.EDITOR_SHOW_TILE_INFO = ((OeEditorWindowComponentCheckbox)caller).IsPressed();
				}
			);
		}

		public override int GetMinimizeOrderNumber()
		{
			// Order 9, while the full panel uses 0.
			return 9;
		}
	}
}
