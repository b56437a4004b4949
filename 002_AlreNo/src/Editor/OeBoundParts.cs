namespace AlreNo.Editor
{
    /// <summary>
    /// Editor parts that a window is bound to (OeEditorWindow._mBoundPart), named by where the
    /// window sits on screen.
    /// </summary>
    public static class OeBoundParts
    {
        public const int LEFT = OeEditor.PART_CAMERA;
        public const int CENTER = OeEditor.PART_ANIM_TILE;
    }
}
