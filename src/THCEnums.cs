/// <summary>
/// Lists advertisement kinds, with several packs repeated as percentage variants; values are
/// implicit from position, starting at zero.
/// </summary>
public enum AdvertisementTypes
{
	OutOfLives,
	NotEnoughCoinsForUpgrade,
	LifeDiscountPack,
	THCStoryPack,
	THCRunnerPack,
	THCStoryPack50pc,
	THCRunnerPack50pc,
	THCStoryPack25pc,
	THCRunnerPack25pc,
	THCSale,
	THC75pc,
	LowTHCHighCoin,
	BonusTHCPack,
	BigBonusTHC,
	AllUpgradesPack,
	GetModo,
	GetVinnie,
	ChampionsPack,

	COINDOUBLER,
	RateMe,
}

/// <summary>
/// Keys for per-device records such as progress, session times, spending and token.
/// </summary>
public enum DeviceDataKey
{
    topLevel,
    topEpisode,
    highScore,
    livesOnSessionEnd,
    latestSessionStart,
    latestSessionEnd,
    latestNotification,
    localTimeZone,
    totalSpent,
    language,
    platform,
    deviceToken,
}
