/*
 * Pairs a linear unit with its display text: ToString returns SymerixModel.UnitsString for the
 * unit with false as the second argument.
 */
using garlaFen.SymerixEyeshot;

namespace garlaFen.SymerixEyeshot {
    public class linearUnitsTypeComboData {
        public SymerixModel.SymerixLinearUnitsType Unit;
        public override string ToString() {
            return SymerixModel.UnitsString(Unit, false);
        }
        public linearUnitsTypeComboData(SymerixModel.SymerixLinearUnitsType unit) {
            this.Unit = unit;
        }
    }
}
