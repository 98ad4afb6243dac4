/// <summary>
/// A computer-player plan that scores candidate moves. AiMove clears EarlyValue, calls
/// doBeforeMove, and takes EarlyValue as the plan's value when the plan set it; otherwise it
/// calls getMoveValue.
/// </summary>
public abstract class Plan {

	public double? EarlyValue { get; set; }

	public abstract bool Active { get; }

	public abstract void recalc();

	protected internal abstract void doBeforeMove( Move m );

	protected internal abstract double getMoveValue( Move m );
}
