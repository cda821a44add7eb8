/*
 * A grid state that clears every cell's marking on entry and does nothing on cell selection.
 */
using EvlaLor;

namespace EvlaLor
{
    public class CellGridStateUI : CellGridState
    {
        public CellGridStateUI(CellGrid cellGrid) : base(cellGrid)
        {
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            foreach (Cell cell in _cellGrid.Cells)
            {
                cell.UnMark();
            }

        }

        /// <summary>
        /// Left empty, so selecting a cell while this state is active has no effect.
        /// </summary>
        public override void OnCellSelected(Cell cell)
        {

        }
    }
}
