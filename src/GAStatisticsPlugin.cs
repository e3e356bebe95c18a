/*
 * Enumerates view and label identifiers with no behaviour attached; members of each enum take
 * consecutive integer values starting at zero.
 */
using UnityEngine;

public enum kGAViewType
{
    top,
    howto,
    info,
    ranking,
    miberixgames,
    play,
    result,
	splash,
	ads,
}

public enum kGALabelType
{
    AdsNendID,
    AdsIconID,
    EventGameFeat,
    EventBead,
    EventPlayID,
    EventRankingID,
    EventHowToID,
    EventInfoID,
    EventMiberixID,
    EventTwitterID,
	EventReviewID,
	EventReplayID,
	EventTopID,
	EventBackID,
	EventLeaderBoard,
}
