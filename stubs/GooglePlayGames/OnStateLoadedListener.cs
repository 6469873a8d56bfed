// Stand-in for the Google Play Games plugin's cloud-save listener (GooglePlayGames.BasicApi.OnStateLoadedListener).
namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);

		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);

		void OnStateSaved(bool success, int slot);
	}
}
