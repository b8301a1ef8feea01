/// <summary>
/// The trainers, numbered as OptionsController.SelectOwner numbers them.
/// </summary>
public static class OwnersController
{
	public static class Owners
	{
		public const int Ac = 0, Ti = 1, Mel = 2;
	}
}
