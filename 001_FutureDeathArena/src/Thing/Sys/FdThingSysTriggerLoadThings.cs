using AlreNo.Utils;
using AlreNo.Resources;
using AlreNo.Collections;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Force-loads permanent things within the target area set by the first two nodes
	/// </summary>
	class FdThingSysTriggerLoadThings : FdThingSysTriggerBase
	{
		private static OeList<OeStringPair> _mSettings = new OeList<OeStringPair>();

		public FdThingSysTriggerLoadThings()
		{
			this.SettingsHelper();
		}

		public override void DoAction()
		{
			// Needs at least two nodes; with fewer nothing loads.
			OeList<OePoint> nodes = this.Get_Nodes();

			if (nodes.Count >= 2)
			{
				//first pair of node coordinatess
				OePoint pointOne = nodes[0];
				OePoint pointTwo = nodes[1];

				// Half a tile is added around the area the nodes mark so things on the edge tiles
				// are included.
				int range = OeConfigFile.ENGINE_TILE_SIZE / 2;

				//load permanent things within these nodes
				this.Get_Map().InitPermanentThingsByRealCoordinates(pointOne.x - range, pointTwo.x + range, pointOne.y - range, pointTwo.y + range, true);
			}
		}

		public override void DoPermanentAction()
		{
		}
	}
}
