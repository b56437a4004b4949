/*
 * A boss body with no attacks that only plays the kit's intro and death sequences. It uses the
 * same kit setup as the heart boss: enemy type 3, no gravity and a 1.5 by 1.0 death box.
 */
namespace FutureDeathArena.Thing.Boss {
    class FdThingBossDefenseFake : FdThing {
        public FdThingBossDefenseFake() : base() {
            Do_InitKit();
            Get_Kit().mPermEnemyType = 3;
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.0f;
        }

        public override void Do_JustReset() {
            base.Do_JustReset();
            Do_SetImage(0, int.MinValue);
            Get_Kit().SetupIntro();
            Do_SetImage(8, int.MinValue);
            Do_SetImage(9, int.MinValue);
        }

        public override void Do_Action() {
            base.Do_Action();
            // While either loop reports true, the frame ends at that point.
            if (Get_Kit().IntroLoop()) { return; }
            if (Get_Kit().DeathLoop()) { return; }
            Is_CreditsSequence();
        }
    }
}
