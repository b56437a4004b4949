namespace AlreNo.Collision
{
    /// <summary>
    /// Class containing details about the return of any collision checks triggered by the engine.
    /// </summary>
    public class OeCollisionCheckData
    {
        public int mCollisionToReport;
        public bool mDisableCollision;

        /// <summary>
        /// Back to no collision to report and collision enabled.
        /// </summary>
        public void Reset()
        {
            this.mCollisionToReport = 0;
            this.mDisableCollision = false;
        }
    }
}
