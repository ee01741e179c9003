/*
 * Witch sound choices for the CharacterAudio hooks: each override sends a PlayAudioMsg for one
 * sound effect with AudioPlayTag.Once and false. Where a mood has several candidates, each send is
 * wrapped in a lambda and handed to RandomHelp.CallRandomAction. RandomPlayAngryAudio has a single
 * sound and sends it directly.
 */
using UnityEngine;
using DG.Tweening;

public class WitchAudio : CharacterAudio {

	public override void RandomPlayNothingToDOAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034, AudioPlayTag.Once, false));
		});
	}


	/// <summary>
	/// Effect 030 here is also the one that RandomPlayAngryAudio always sends.
	/// </summary>
	public override void RandomPlayMeetAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032, AudioPlayTag.Once, false));
		});
	}


	/// <summary>
	/// Happy, pain and screaming each offer three candidates; the other moods handed to the helper
	/// offer two.
	/// </summary>
	public override void RandomPlayHappyAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_037, AudioPlayTag.Once, false));
		});
	}


	/// <summary>
	/// Effect 036 also appears in ZombieAudio's nothing-to-do set.
	/// </summary>
	public override void RandomPlayPainAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_036, AudioPlayTag.Once, false));
		});
	}


	public override void RandomPlayScreamingAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_038, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_047, AudioPlayTag.Once, false));
		});
	}


	public override void RandomPlaySurprisedAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_027, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029, AudioPlayTag.Once, false));
		});
	}


	public override void RandomPlayAngryAudio(){
		// There is no candidate list, so every angry cue plays the same effect.
		SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030, AudioPlayTag.Once, false));
	}

}
