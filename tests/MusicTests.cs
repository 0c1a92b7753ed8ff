/*
 * Drives the Level scene to check the player's music. A looping presence track gets louder as the
 * path enemy nears and stops when the player moves away. A situation track is played once by a
 * trigger, which is then removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's music: presence music near the enemy and the situation-music trigger.</summary>
public class MusicTests
{
	[Fact]
	public void PresenceMusicLoopsWhileTheEnemyIsCloseLouderWhenNearer()
	{
		Play.Load("Level");
		Play.Get<AIMovement>("PathEnemy").canMove = false;
		Play.Find("Player").transform.position = new Vector3(6, 1, 113);
		Play.Frames(2);
		AudioSource presence = Play.Get<AudioSource>("Player/Music/PresenceMusic");
		Assert.True(presence.isPlaying && presence.loop);
		Assert.Equal("[ AUDIO ]/Music/Presence/Presence00", presence.clip.name);
		float distance = (Play.Find("PathEnemy").transform.position - presence.transform.position).magnitude;
		// Volume falls linearly to zero at a distance of 17, so at 8.5 units it would be (17 −
		// 8.5) / 17 = 0.5.
		Assert.Equal((17 - distance) / 17, presence.volume, 3);
		Play.Find("Player").transform.position = new Vector3(0, 1, 90);
		Play.Frames(2);
		Assert.False(presence.isPlaying);
	}

	[Fact]
	public void SituationMusicPlaysOnceWhenThePlayerWalksIn()
	{
		Play.Load("Level");
		Play.Find("Player").transform.position = new Vector3(0, 1, 81);
		Play.Frames(1);
		// Clears the play log so that only sounds from the walk are counted.
		PlayerLoop.TakePlayed();
		Play.Hold(40, "Vertical=1");
		var played = PlayerLoop.TakePlayed().Where(p => p.source.name == "SituationMusic").Select(p => p.clip);
		Assert.Equal(new[] { "[ AUDIO ]/Music/Situation/Situation00" }, played);
		Assert.Null(Play.Find("SituationMusicTrigger"));
		Assert.Empty(PlayerLoop.errors);
	}
}
