using System;

namespace IXNEBEX
{
	/// <summary>
	/// What the client last sent to / got from the server, and what it still has to send at the next sync.
	/// </summary>
	public class UserSyncInfo
	{
		/// <summary>
		/// Values as of the last sync; a new instance starts with every number at zero, every
		/// pending string empty and every flag false.
		/// </summary>
		public double lastSyncTimestamp = 0;
		public double lastSceneSelectorEnterdTimestamp = 0;
		public int lastSyncEnergy = 0;
		public int lastSyncLevel = 0;

		public int gameCompleteCountDelta = 0;		// games finished offline since the last sync

		public string newTutorialStatus = string.Empty;	// tutorial steps not yet sent ("CharTutoOK,PetTutoOK,...")
		public bool isChangedTutorialStatus = false;
		public string pandaNewSelected = string.Empty;		// panda (or skin) chosen since the last sync

		public bool isSyncedHomeInThis = false;
		public bool isSyncedSyncInThis = false;
		public bool isSyncedTopRankingInThis = false;
	}
}
