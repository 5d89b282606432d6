namespace Dalledex.Network
{
	/// <summary>
	/// Failures the client finds itself, before or instead of a request; reported through the
	/// same listener callbacks as the server's ErrorCode, so each equals the ErrorCode it stands for.
	/// </summary>
	public enum Error : long
	{
		MissingBingoAchievement = (long)ErrorCode.Error_Bingo_Not_Found,
		SaveDataNotFound = (long)ErrorCode.Error_File_Not_Found,
	}
}
