/*
 * Xunit tests for two audio players, one driven by AudioNumber values and one by clip names, and
 * for the components that ask them to play. Requests go through MsgCenter, and results are checked
 * right after each send, so the tests count on the players acting before SendToMsg returns. Played
 * effects are found among the player's child objects by their AudioSource names, which the helpers
 * below read. Every test boots a fresh TestWorld, advances time with EngineLoop, and ends by
 * requiring EngineLoop.Errors to be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// Audio by number and by name, music, mute, character voices, help prompts, trigger sounds.
public class AudioTests
{
    /// <summary>
    /// The assertions that follow each call show the handlers are expected to have run by the time
    /// SendToMsg returns.
    /// </summary>
    static void Send(MsgBase msg)
    {
        MsgCenter.Instance.SendToMsg(msg);
    }

    /// <summary>
    /// The clip arrays are set right after AddComponent and before any EngineLoop step; bgm and
    /// lines stay null when they are not given.
    /// </summary>
    static AudioPlayer_EX NamePlayer(AudioClip[] effects, AudioClip[] bgm = null, AudioClip[] lines = null)
    {
        AudioPlayer_EX player = new GameObject("AudioEX").AddComponent<AudioPlayer_EX>();
        player.effectClips = effects;
        player.bgmClips = bgm;
        player.linesClips = lines;
        return player;
    }

    /// <summary>
    /// Gives one entry per child object, in child order, holding that child's AudioSource; the BGM
    /// source sits on the player itself, so it is not among them.
    /// </summary>
    static List<AudioSource> Children(Component player)
    {
        List<AudioSource> list = new List<AudioSource>();
        for (int i = 0; i < player.transform.childCount; i++)
            list.Add(player.transform.GetChild(i).GetComponent<AudioSource>());
        return list;
    }

    /// <summary>The Once source of a number ("[EffectSource]-SoundID : n PlaySoundEffect_0xx").</summary>
    static AudioSource Once(AudioPlayer player, AudioNumber number)
    {
        // Matches the enum name after a space, such as " PlaySoundEffect_002"; Single fails the
        // test when there is no such source or more than one.
        return Children(player).Single(s => s.name.EndsWith(" " + number));
    }

    /// <summary>Numbers of the Once effects playing now.</summary>
    static int[] PlayingNumbers(AudioPlayer player)
    {
        // Only sources with an effect number in their name count, and the last three characters
        // are parsed, so "... PlaySoundEffect_005" gives 5; the name player's sources, named by
        // SoundID, are left out.
        return Children(player).Where(s => s.isPlaying && s.name.Contains("PlaySoundEffect_"))
            .Select(s => int.Parse(s.name.Substring(s.name.Length - 3))).ToArray();
    }

    [Fact]
    public void NumberPlayer_PlaysEffectsByNumber_AndBeginBgmLoops3_5sAfterStart()
    {
        TestWorld.Boot();
        // AudioOpen 1 starts the players unmuted; the mute test shows that 0 starts them muted.
        GlobalData.SetInt("AudioOpen", 1);
        AudioPlayer player = TestWorld.NumberPlayer(3, 2f, TestWorld.Clip("bgm1", 10f), TestWorld.Clip("bgm2", 10f));
        player.beginBGM = AudioNumber.PlayMiuse_002;
        EngineLoop.Step();
        AudioSource bgm = player.GetComponent<AudioSource>();

        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002));
        // Without a tag, the number gets its Once source, and effect n plays EffectClips[n - 1].
        AudioSource fx = Once(player, AudioNumber.PlaySoundEffect_002);
        Assert.True(fx.isPlaying);
        Assert.Same(player.EffectClips[1], fx.clip);

        // The BGM is still silent at 3.3 s and playing by 3.7 s, on either side of the 3.5 s wait;
        // beginBGM PlayMiuse_002 picks BGMClips[1] and loops it.
        EngineLoop.Run(3.3f);
        Assert.False(bgm.isPlaying);
        EngineLoop.Run(0.4f);
        Assert.True(bgm.isPlaying);
        Assert.Same(player.BGMClips[1], bgm.clip);
        Assert.True(bgm.loop);

        // Numbers from PlayMiuse_001 up go to the BGM source.
        Send(new PlayAudioMsg(AudioNumber.PlayMiuse_001));
        Assert.Same(player.BGMClips[0], bgm.clip);
        Assert.True(bgm.isPlaying);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NumberPlayer_OnceIsNotRestarted_OtherPlaysTakeAFreePooledSource_StopReachesOnlyOnce()
    {
        TestWorld.Boot();
        AudioPlayer player = TestWorld.NumberPlayer(2, 1f);
        EngineLoop.Step();

        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_001));
        EngineLoop.Run(0.5f);
        AudioSource once = Once(player, AudioNumber.PlaySoundEffect_001);
        float time = once.time;
        // No time passes between the two reads, so if the second Once send restarted the source,
        // its time would change.
        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_001));
        Assert.Equal(time, once.time);

        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002, AudioPlayTag.None));
        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002, AudioPlayTag.None));
        // Two None plays of the same number run at once on separate sources; together with the
        // Once source of 001, that makes three children.
        Assert.Equal(2, Children(player).Count(s => s.isPlaying && s.clip == player.EffectClips[1]));
        Assert.Equal(3, player.transform.childCount);

        // A finished pooled source is reused; stopping by number reaches only the Once source.
        EngineLoop.Run(1.1f);
        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002, AudioPlayTag.None));
        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_001));
        // All clips last 1 s, so after 1.1 s every source has finished, and a count that stays at
        // 3 shows the two new plays added no source.
        Assert.Equal(3, player.transform.childCount);
        Send(new StopAudioMsg(AudioNumber.PlaySoundEffect_002));
        Send(new StopAudioMsg(AudioNumber.PlaySoundEffect_001));
        Assert.False(once.isPlaying);
        // The one source still sounding is the pooled 002 play, which the stop by number did not
        // reach.
        Assert.Single(Children(player), s => s.isPlaying);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Mute_BothPlayersStartFromSavedAudioOpen_SetMuteReachesTheirSources_GetMuteAnswersAtOnce()
    {
        TestWorld.Boot();
        GlobalData.SetInt("AudioOpen", 0);
        AudioPlayer number = TestWorld.NumberPlayer(1, 5f, TestWorld.Clip("bgm", 5f));
        // An empty inspector slot among the effects is skipped.
        AudioPlayer_EX byName = NamePlayer(new[] { null, TestWorld.Clip("pop", 5f) }, new[] { TestWorld.Clip("theme", 5f) });
        EngineLoop.Step();
        // AudioOpen 0 starts both players muted, their BGM source included.
        Assert.True(number.isMute);
        Assert.True(byName.isMute);
        Assert.True(byName.GetComponent<AudioSource>().mute);

        Send(new SetMuteMsg(false));
        // The same GetMuteMsg is sent twice, and the player writes isMute into it before Send
        // returns.
        GetMuteMsg get = new GetMuteMsg();
        Send(get);
        Assert.False(get.isMute);
        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_001));
        Send(new PlayAudioMsg("pop"));
        AudioSource numberFx = Once(number, AudioNumber.PlaySoundEffect_001);
        // The name player made a single effect source, for pop, even though pop sits at index 1
        // behind a null slot.
        AudioSource nameFx = Children(byName).Single();
        Assert.False(numberFx.mute);
        Assert.False(nameFx.mute);

        // Muting afterwards also reaches sources that already exist, effects and BGM alike.
        Send(new SetMuteMsg(true));
        Assert.True(numberFx.mute && nameFx.mute);
        Assert.True(number.GetComponent<AudioSource>().mute && byName.GetComponent<AudioSource>().mute);
        Send(get);
        Assert.True(get.isMute);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NamePlayer_CallBackFiresInOrder_ClipAnsweredAtOnce_SceneStartPlaysAutoBgm()
    {
        TestWorld.Boot();
        GlobalData.SetInt("AudioOpen", 1);
        AudioPlayer_EX player = NamePlayer(new[] { TestWorld.Clip("cheering") },
            new[] { TestWorld.Clip("theme", 10f), TestWorld.Clip("4 - Lv5", 10f) }, new[] { TestWorld.Clip("line1", 2f) });
        player.autoPlayBGM = "theme";
        // The home scene's starter sends Msg_Common.Start 1.5 s after it starts.
        new GameObject("Begin").AddComponent<OnBeginSceneRun>().autoStart = true;
        EngineLoop.Step();

        List<string> log = new List<string>();
        int id = -1;
        AudioClip clip = null;
        float progress = 0;
        // Each callback part writes to the log, and onStart and onCompelte check that they receive
        // the same id that backAudioIndex handed out.
        AudioCallBack cb = new AudioCallBack
        {
            backAudioIndex = (i, c) => { id = i; clip = c; log.Add("index"); },
            onStart = i => log.Add("start " + (i == id)),
            onUpdate = (i, p, t) => progress = p,
            onCompelte = i => log.Add("complete " + (i == id)),
        };
        Send(new PlayAudioMsg("line1", cb));
        // backAudioIndex and onStart both fire during Send, in that order, and the id also names
        // the new source.
        Assert.Equal(new[] { "index", "start True" }, log);
        Assert.Same(player.linesClips[0], clip);
        Assert.Equal("[EffectSource]-SoundID : " + id, Children(player).Single().name);

        EngineLoop.Run(1f);
        // onUpdate's second argument is the fraction played: 1 s into the 2 s line gives about
        // 0.5, and no completion has been logged yet.
        Assert.InRange(progress, 0.4f, 0.6f);
        Assert.Equal(2, log.Count);
        EngineLoop.Run(1.2f);
        // By 2.2 s the 2 s line has ended, and onCompelte has fired with the same id.
        Assert.Equal("complete True", log.Last());

        GetAudioClipMsg get = new GetAudioClipMsg("cheering");
        Send(get);
        Assert.Same(player.effectClips[0], get.clip);

        // More than the starter's 1.5 s has passed by now, so autoPlayBGM has started theme at
        // volume 0.25.
        AudioSource bgm = player.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Equal("theme", bgm.clip.name);
        Assert.Equal(0.25f, bgm.volume);
        // PlayBGMMsg swaps the clip by name on the same source and keeps it looping.
        Send(new PlayBGMMsg("4 - Lv5"));
        Assert.Equal("4 - Lv5", bgm.clip.name);
        Assert.True(bgm.loop && bgm.isPlaying);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NamePlayer_OnceKeepsOneSourceAndLoops_StopByNameOrId_OtherPlaysAreGoneASecondAfterTheClip()
    {
        TestWorld.Boot();
        AudioPlayer_EX player = NamePlayer(new[] { TestWorld.Clip("high_heels", 1f) });
        EngineLoop.Step();

        int id = -1;
        // A Once play with loop on, for a 1 s clip; the callback captures the source's id.
        Send(new PlayAudioMsg("high_heels", AudioPlayTag.Once, true, 1f, new AudioCallBack { backAudioIndex = (i, c) => id = i }));
        AudioSource once = Children(player).Single();
        EngineLoop.Run(0.5f);
        float time = once.time;
        Send(new PlayAudioMsg("high_heels", AudioPlayTag.Once));
        Assert.Equal(time, once.time);
        EngineLoop.Run(1f);
        // 1.5 s into a 1 s clip it is still playing, because of the loop flag.
        Assert.True(once.isPlaying);
        Send(new StopAudioMsg("high_heels"));
        Assert.False(once.isPlaying);
        Send(new PlayAudioMsg("high_heels", AudioPlayTag.Once, true));
        // Stopping by the id captured from the first play reaches the replayed source, so the Once
        // source keeps its id across plays.
        Send(new StopAudioMsg(id));
        Assert.False(once.isPlaying);

        Send(new PlayAudioMsg("high_heels", AudioPlayTag.None));
        Send(new PlayAudioMsg("high_heels", AudioPlayTag.None));
        Send(new StopAudioMsg("high_heels"));
        // Stopping by name reached only the Once source: both None plays, whose names end in the
        // same id plus " - complex", are still playing.
        List<AudioSource> others = Children(player).Where(s => s.name.EndsWith(id + " - complex")).ToList();
        Assert.Equal(2, others.Count);
        Assert.All(others, s => Assert.True(s.isPlaying));
        // The None sources are removed about a second after their 1 s clip ends: still present at
        // 1.9 s and gone by 2.1 s, which leaves the Once source alone.
        EngineLoop.Run(1.9f);
        Assert.Equal(3, player.transform.childCount);
        EngineLoop.Run(0.2f);
        Assert.Same(once, Children(player).Single());
        Assert.Empty(EngineLoop.Errors);
    }

    // Per character, the numbers each mood may play: Happy | Meet | Nothing | Pain | Screaming | Surprised.
    static readonly (Type type, string moods)[] Voices =
    {
        (typeof(CaptainAudio), "25|24 32|33 36 37|28 29 30 48|26 38 47|26 27 30 49 50"),
        (typeof(FrankensteinAudio), "25|25 35|33 35|26 27 29 31|26 27|28 30 33"),
        (typeof(MermaidAudio), "24 25 48|30 38|29 31 34 37 47|28 33|26 49 51|27 29 31 49"),
        (typeof(WitchAudio), "24 25 37|30 32|31 34|28 33 36|26 38 47|27 29"),
        (typeof(ZombieAudio), "24 25|25|35 36|32|26 34|28 29 30 31"),
    };

    [Fact]
    public void CharacterVoices_AnimatorStateEnterPlaysOneOfTheCharactersClipsForThatMood()
    {
        TestWorld.Boot();
        // Sixty effects of 0.1 s each, so every number in the table exists and each voice ends
        // within the 0.2 s run that follows it.
        AudioPlayer player = TestWorld.NumberPlayer(60, 0.1f);
        int happyEvents = 0;
        List<Animator> animators = new List<Animator>();
        foreach (var voice in Voices)
        {
            GameObject character = new GameObject(voice.type.Name);
            character.AddComponent(voice.type);
            GameObject armature = new GameObject("Armature");
            armature.transform.SetParent(character.transform);
            Animator animator = armature.AddComponent<Animator>();
            HappyAudioPlay happy = ScriptableObject.CreateInstance<HappyAudioPlay>();
            happy.onEnter = new UnityEvent();
            // Only the Happy behaviour gets an onEnter event; it is counted to check that it fires
            // once for each character.
            happy.onEnter.AddListener(() => happyEvents++);
            // One mood a layer, so entering a state there calls that mood alone.
            animator.AddBehaviour(happy, 0);
            animator.AddBehaviour(ScriptableObject.CreateInstance<MeetAudioPlay>(), 1);
            animator.AddBehaviour(ScriptableObject.CreateInstance<NothingAudioPlay>(), 2);
            animator.AddBehaviour(ScriptableObject.CreateInstance<PainAudioPlay>(), 3);
            animator.AddBehaviour(ScriptableObject.CreateInstance<ScreamingAudioPlay>(), 4);
            animator.AddBehaviour(ScriptableObject.CreateInstance<SurprisedAudioPlay>(), 5);
            animators.Add(animator);
        }
        EngineLoop.Step();

        for (int c = 0; c < Voices.Length; c++)
        {
            // Layer i takes the i-th group of the character's entry: for the captain, layer 0 must
            // play 25, and layer 1 either 24 or 32.
            string[] moods = Voices[c].moods.Split('|');
            for (int layer = 0; layer < moods.Length; layer++)
            {
                animators[c].Play("Mood", layer);
                EngineLoop.Step();
                // Exactly one numbered effect plays after entering the state, and any number in
                // its group is accepted, so the choice may vary.
                int played = Assert.Single(PlayingNumbers(player));
                Assert.Contains(played.ToString(), moods[layer].Split(' '));
                EngineLoop.Run(0.2f);
            }
        }
        // Each character's Happy state was entered once, so the onEnter count equals the number of
        // characters.
        Assert.Equal(Voices.Length, happyEvents);

        // ResetState puts "State" back to 0 when its state is entered.
        Animator reset = new GameObject("Reset").AddComponent<Animator>();
        // Added without a layer; a single step enters its state.
        reset.AddBehaviour(ScriptableObject.CreateInstance<ResetState>());
        reset.SetInteger("State", 3);
        EngineLoop.Step();
        Assert.Equal(0, reset.GetInteger("State"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HelpPrompts_18012To18018_MakeTheCharactersAudioHelpPlayItsPrompt()
    {
        TestWorld.Boot();
        AudioPlayer player = TestWorld.NumberPlayer(60, 0.1f);
        // Six help types, each tried against the seven ids from 18012 to 18018.
        Type[] helps = { typeof(AudioHelpCaptain), typeof(AudioHelpFrankenstein), typeof(AudioHelpMermaid), typeof(AudioHelpWitch), typeof(AudioHelpZombie), typeof(AudioHelpVampire) };
        foreach (Type help in helps)
        {
            GameObject go = new GameObject(help.Name);
            go.AddComponent(help);
            EngineLoop.Step();
            for (ushort id = 18012; id <= 18018; id++)
            {
                // A bare MsgBase carrying just the id is enough to trigger a prompt.
                Send(new MsgBase(id));
                // Vampire's prompts are all empty.
                Assert.Equal(help == typeof(AudioHelpVampire) ? 0 : 1, PlayingNumbers(player).Length);
                // The 0.1 s prompt ends before the next id, so each count sees only the latest
                // prompt.
                EngineLoop.Run(0.2f);
            }
            // The help object is destroyed, and the loop stepped, before the next type is added,
            // so only one help component answers at a time.
            UnityEngine.Object.Destroy(go);
            EngineLoop.Step();
        }
        Assert.Empty(EngineLoop.Errors);
    }

    static GameObject Box(string name, string tag, float x, float y)
    {
        // TestWorld.Box gives an object with a BoxCollider2D at (x, y); here it is tagged and made
        // a trigger.
        GameObject go = TestWorld.Box(name, x, y);
        go.tag = tag;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    [Fact]
    public void TriggerSounds_PlayWhileTheTaggedColliderIsInside_StopOnExitOrDrop()
    {
        TestWorld.Boot();
        // The clips last 5 s, so a sound that has stopped below was stopped by the code, not
        // because it ran out.
        AudioPlayer player = TestWorld.NumberPlayer(10, 5f);
        // As the assertions below show, the tub plays audioNumber1 for a Soap-tagged collider and
        // audioNumber2 for a Towel-tagged one.
        AudioBoxCharacter box = Box("Tub", "Untagged", 0, 0).AddComponent<AudioBoxCharacter>();
        box.audioNumber1 = AudioNumber.PlaySoundEffect_005;
        box.audioNumber2 = AudioNumber.PlaySoundEffect_006;
        // The sink plays its single number only while a Brush-tagged collider is inside.
        TiggerAudioPlayCharacter sink = Box("Sink", "Untagged", 10, 0).AddComponent<TiggerAudioPlayCharacter>();
        sink.listionTag = "Brush";
        sink.audioNumber = AudioNumber.PlaySoundEffect_007;
        GameObject soap = Box("Soap", "Soap", -5, 0);
        GameObject towel = Box("Towel", "Towel", -5, 5);
        GameObject brush = Box("Brush", "Brush", -5, -5);
        EngineLoop.Step();

        soap.transform.position = Vector3.zero;
        EngineLoop.Step();
        Assert.Equal(new[] { 5 }, PlayingNumbers(player));
        soap.transform.position = new Vector3(-5, 0, 0);
        EngineLoop.Step();
        Assert.Empty(PlayingNumbers(player));

        towel.transform.position = Vector3.zero;
        EngineLoop.Step();
        Assert.Equal(new[] { 6 }, PlayingNumbers(player));
        // The drop message names the tub and stops its sound at once, even though the towel is
        // still inside.
        Send(new TiggerCharacter_OnDropMsg("Tub"));
        Assert.Empty(PlayingNumbers(player));
        // Moved out without a step, so this exit is handled in the same step as the sink entries
        // below.
        towel.transform.position = new Vector3(-5, 5, 0);

        brush.transform.position = new Vector3(10, 0, 0);
        soap.transform.position = new Vector3(10, 0, 0);
        EngineLoop.Step();
        Assert.Equal(new[] { 7 }, PlayingNumbers(player));
        // Soap leaving the sink does not stop 7, because only the brush is listened for; the brush
        // leaving does stop it.
        soap.transform.position = new Vector3(-5, 0, 0);
        EngineLoop.Step();
        Assert.Equal(new[] { 7 }, PlayingNumbers(player));
        brush.transform.position = new Vector3(-5, -5, 0);
        EngineLoop.Step();
        Assert.Empty(PlayingNumbers(player));
        Assert.Empty(EngineLoop.Errors);
    }
}
