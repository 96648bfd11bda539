/*
 * Constraint with one Evaluate method that returns whether it holds.
 */
namespace ValdaNo.UI {
	public interface IConstraint {
		bool Evaluate();
	}
}
