using AlreNo.Globals;
using AlreNo.Utils;

namespace FutureDeathArena
{
	/// <summary>
	/// Covers or uncovers the screen with a grid of black squares that grow (or, inverted, shrink)
	/// one diagonal after another, starting at the upper left.
	/// </summary>
	class FdScreenWipe
	{
		private int _mSteps;
		private int _mDelay;
		private int _mRows;
		private int _mSpeed;
		private int _mAnimationSpeed;
		private bool _mIsInverted;
		private int _mCounter;

		/// <summary>
		/// steps: sizes a square passes through; delay: frames before the first square starts;
		/// rows: squares down the screen; speed: frames between diagonals; animationSpeed: frames
		/// per step. Inverted starts covered and ends uncovered.
		/// </summary>
		public void Init(int steps, int delay, int rows, int speed, int animationSpeed, bool isInverted)
		{
			_mSteps = steps;
			_mDelay = delay;
			_mRows = rows;
			_mSpeed = speed;
			_mAnimationSpeed = animationSpeed;
			_mIsInverted = isInverted;
			_mCounter = 0;
		}

		/// <summary>
		/// Advances one frame. Returns true once the last diagonal has finished its steps.
		/// </summary>
		public bool Update()
		{
			_mCounter++;
			int lastDiagonal = GetColumns() + _mRows - 2;
			return _mCounter >= _mDelay + lastDiagonal * _mSpeed + _mSteps * _mAnimationSpeed;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			int size = GetSquareSize();
			int columns = GetColumns();
			for (int x = 0; x < columns; x++)
			{
				for (int y = 0; y < _mRows; y++)
				{
					// Frames this square has been running; the step is how many whole
					// animation-speed periods have passed, up to the step count.
					int time = _mCounter - _mDelay - (x + y) * _mSpeed;
					int step = 0;
					for (int i = 1; i <= _mSteps; i++)
					{
						if (time >= i * _mAnimationSpeed)
						{
							step = i;
						}
					}
					if (_mIsInverted)
					{
						step = _mSteps - step;
					}
					int side = size * step / _mSteps;
					if (side > 0)
					{
						int offset = (size - side) / 2;
						OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, 1f, x * size + offset, y * size + offset, side, side, 0, false);
					}
				}
			}
		}

		private int GetSquareSize()
		{
			// Rounded up so the rows always reach the bottom of the screen.
			return (OeConfigFile.ENGINE_INTERNAL_HEIGHT + _mRows - 1) / _mRows;
		}

		private int GetColumns()
		{
			int size = GetSquareSize();
			return (OeConfigFile.ENGINE_INTERNAL_WIDTH + size - 1) / size;
		}
	}
}
