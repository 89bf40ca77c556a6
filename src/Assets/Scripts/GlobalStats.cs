/// <summary>
/// Holds the game's persistent numbers as a singleton built on first access of instance. The
/// constructor reads best score, games played and the sound flag from SecuredPlayerPrefs, and save
/// writes all three back and flushes. firstSession is true when no games-played key was stored.
/// Setting lastScore or soundFXEnabled raises its event. bestScore changes only through
/// UpdateBestScore, so a new record is kept only if lastScore is set, then UpdateBestScore runs,
/// then save.
/// </summary>
public class GlobalStats
{
	const string BEST_SCORE_KEY = "bestScore";
	const string GAME_PLAYED_COUNT_KEY = "gamePlayedCount";
	const string SOUND_FX_ENABLED_KEY = "soundFXEnabled";

	static GlobalStats sInstance;
	public static GlobalStats instance
	{
		get
		{
			if (sInstance == null)
				sInstance = new GlobalStats();

			return sInstance;
		}
	}

	public event System.Action<int> mOnScoreChanged;
	public event System.Action<bool> mOnSoundFXEnableChanged;

	int mLastScore;
	public int lastScore
	{
		get { return mLastScore; }
		set
		{
			mLastScore = value;
			if (mOnScoreChanged != null)
				mOnScoreChanged(mLastScore);
		}
	}

	bool mSoundFXEnabled;
	public bool soundFXEnabled
	{
		get { return mSoundFXEnabled; }
		set
		{
			mSoundFXEnabled = value;
			if (mOnSoundFXEnableChanged != null)
				mOnSoundFXEnableChanged(mSoundFXEnabled);
		}
	}

	public int bestScore;
	public int gamePlayedCount;
	public bool firstSession { get; private set; }

	GlobalStats()
	{
		firstSession = !SecuredPlayerPrefs.hasKey(GAME_PLAYED_COUNT_KEY);
		bestScore = SecuredPlayerPrefs.getInt(BEST_SCORE_KEY, 0);
		gamePlayedCount = SecuredPlayerPrefs.getInt(GAME_PLAYED_COUNT_KEY, 0);
		mSoundFXEnabled = SecuredPlayerPrefs.getBool(SOUND_FX_ENABLED_KEY, true);
	}

	public void UpdateBestScore()
	{
		if (mLastScore > bestScore)
			bestScore = mLastScore;
	}

	public void save()
	{
		SecuredPlayerPrefs.setInt(BEST_SCORE_KEY, bestScore);
		SecuredPlayerPrefs.setInt(GAME_PLAYED_COUNT_KEY, gamePlayedCount);
		SecuredPlayerPrefs.setBool(SOUND_FX_ENABLED_KEY, mSoundFXEnabled);
		SecuredPlayerPrefs.save();
	}
}
