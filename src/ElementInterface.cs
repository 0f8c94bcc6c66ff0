/// <summary>
/// Declares two parameterless void methods, Init and HitTaken, for implementing elements to
/// provide.
/// </summary>
public interface ElementInterface
{
	void Init();
	void HitTaken();
}
