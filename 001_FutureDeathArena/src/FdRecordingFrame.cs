using System;
using AlreNo.Core;
using AlreNo.Utils;

namespace FutureDeathArena
{
	/// <summary>
	/// One tick of the player's input: the buttons FdThingPlayer.Poll reads and the left stick,
	/// stored as ints scaled by a billion.
	/// </summary>
	class FdRecordingFrame : OeRecordingFrame
	{
		private const int AXIS_SCALE = 1000 * 1000 * 1000;
		// Over the network each stick axis is sent as a step from -7 to 7 in four bits.
		private const int AXIS_STEPS = 7;

		public bool mIsMenuSelectTapped;
		public bool mIsUpTapped;
		public bool mIsDownTapped;
		public bool mIsBoostPressed;
		public bool mIsShootingPressed;
		public bool mIsShootingTwoPressed;
		public OePoint mLeftAxis;

		public FdRecordingFrame()
		{
			mLeftAxis = new OePoint();
		}

		public override void Write(OeTextWriter writer)
		{
			writer.WriteBoolean(mIsMenuSelectTapped);
			writer.WriteBoolean(mIsUpTapped);
			writer.WriteBoolean(mIsDownTapped);
			writer.WriteBoolean(mIsBoostPressed);
			writer.WriteBoolean(mIsShootingPressed);
			writer.WriteBoolean(mIsShootingTwoPressed);
			mLeftAxis.Write(writer);
		}

		public override void Read(OeTextReader reader)
		{
			mIsMenuSelectTapped = reader.ReadBoolean();
			mIsUpTapped = reader.ReadBoolean();
			mIsDownTapped = reader.ReadBoolean();
			mIsBoostPressed = reader.ReadBoolean();
			mIsShootingPressed = reader.ReadBoolean();
			mIsShootingTwoPressed = reader.ReadBoolean();
			mLeftAxis.Read(reader);
		}

		public override void Reset()
		{
			mIsMenuSelectTapped = false;
			mIsUpTapped = false;
			mIsDownTapped = false;
			mIsBoostPressed = false;
			mIsShootingPressed = false;
			mIsShootingTwoPressed = false;
			mLeftAxis.Reset();
		}

		/// <summary>
		/// The six buttons as bits 0 to 5, in field order.
		/// </summary>
		public override int GetFirstBit()
		{
			int bits = 0;
			bits |= mIsMenuSelectTapped ? 1 : 0;
			bits |= mIsUpTapped ? 2 : 0;
			bits |= mIsDownTapped ? 4 : 0;
			bits |= mIsBoostPressed ? 8 : 0;
			bits |= mIsShootingPressed ? 16 : 0;
			bits |= mIsShootingTwoPressed ? 32 : 0;
			return bits;
		}

		/// <summary>
		/// The stick: x in the low four bits and y in the high four, each as its step plus 8.
		/// </summary>
		public override int GetSecondBit()
		{
			return AxisToNibble(mLeftAxis.x) | (AxisToNibble(mLeftAxis.y) << 4);
		}

		public override void ReadFirstBit(int temp)
		{
			mIsMenuSelectTapped = (temp & 1) != 0;
			mIsUpTapped = (temp & 2) != 0;
			mIsDownTapped = (temp & 4) != 0;
			mIsBoostPressed = (temp & 8) != 0;
			mIsShootingPressed = (temp & 16) != 0;
			mIsShootingTwoPressed = (temp & 32) != 0;
		}

		public override void ReadSecondBit(int temp)
		{
			mLeftAxis.x = NibbleToAxis(temp & 15);
			mLeftAxis.y = NibbleToAxis((temp >> 4) & 15);
		}

		private static int AxisToNibble(int value)
		{
			int step = (int)Math.Round((double)value / AXIS_SCALE * AXIS_STEPS);
			return Math.Clamp(step, -AXIS_STEPS, AXIS_STEPS) + 8;
		}

		private static int NibbleToAxis(int nibble)
		{
			return (int)((long)(nibble - 8) * AXIS_SCALE / AXIS_STEPS);
		}
	}
}
