/*
 * Groups shared float timing constants for scrolling and repositioning notes and note lists.
 */
namespace EvlaLor
{
    public class GlobalConstants
    {
        #region TIMES

        public const float TIME_NOTE_SCROLL_TO = 1.3f;
        public const float TIME_NOTE_ADJUST_POS = 1f;
        public const float TIME_LIST_NOTES_ADJUST_POS = 1.5f;
        public const float TIME_LIST_NOTES_SCROLL_TO_BOTTOM = 2f;

        #endregion
    }
}
