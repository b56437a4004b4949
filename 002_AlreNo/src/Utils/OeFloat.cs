/*
 * Mutable float holder, so several objects can share and change one value.
 */
namespace AlreNo.Utils
{
	internal class OeFloat
	{
		public float mValue;

		public OeFloat() : this(0f) { }
		public OeFloat(float value)
		{
			mValue = value;
		}
		public override string ToString() {
			return mValue.ToString();
		}
		public void Reset()
		{
			mValue = 0;
		}
	}
}
