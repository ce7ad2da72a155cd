/// <summary>
/// Results of a dialog's buttons, each a distinct negative code.
/// </summary>
public enum DialogInterface
{
	Positive = -1,
	Negative = -2,
	Neutral  = -3,
}
