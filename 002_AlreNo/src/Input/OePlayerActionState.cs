namespace AlreNo.Input
{
    /// <summary>
    /// A game action as the first player gives it, for menus and prompts. It takes that player's
    /// checks anew each tick, so rebinding and a reset to defaults show at once.
    /// </summary>
    public class OePlayerActionState : OeInputAction
    {
        public OePlayerActionState(string name) : base(name)
        {
        }

        /// <summary>
        /// Once per tick, after the player has been updated.
        /// </summary>
        public void UpdateState(OeInputPlayer player)
        {
            SetArrayChecks(player.GetData(GetName()).GetChecks());
            Update(player);
        }
    }
}
