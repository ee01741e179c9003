/*
 * Zombie sound choices for the CharacterAudio hooks, built like WitchAudio's: each override sends
 * a PlayAudioMsg with AudioPlayTag.Once and false. Where a mood has more than one candidate, the
 * sends are handed to RandomHelp.CallRandomAction. Meet, pain and angry each send a single effect
 * directly.
 */
using UnityEngine;
using DG.Tweening;

public class ZombieAudio : CharacterAudio {
	

	public override void RandomPlayNothingToDOAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_035, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_036, AudioPlayTag.Once, false));
		});
	}


	public override void RandomPlayMeetAudio(){
		// Effect 025 is also one of the two happy candidates below.
		SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025, AudioPlayTag.Once, false));
	}


	public override void RandomPlayHappyAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025, AudioPlayTag.Once, false));
		});
	}


	/// <summary>
	/// Effect 032 is also one of WitchAudio's meet candidates.
	/// </summary>
	public override void RandomPlayPainAudio(){
		SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032, AudioPlayTag.Once, false));
	}


	public override void RandomPlayScreamingAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034, AudioPlayTag.Once, false));
		});
	}


	/// <summary>
	/// Surprised has the widest set here: the four consecutive effects 028 to 031.
	/// </summary>
	public override void RandomPlaySurprisedAudio(){
		RandomHelp.CallRandomAction(() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030, AudioPlayTag.Once, false));
		},() => {
			SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031, AudioPlayTag.Once, false));
		});
	}


	public override void RandomPlayAngryAudio(){
		// Effect 037 is also one of WitchAudio's happy candidates.
		SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_037, AudioPlayTag.Once, false));
	}

}
