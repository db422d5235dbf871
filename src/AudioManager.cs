/*
 * Plays, tracks and stops the game's sounds. Each sound gets a new GameObject with its own
 * AudioSource, and its clip data is looked up through soundFinder in the AudioResourcesManger
 * lists. Each started source is kept in one of five per-channel lists, and the channel decides
 * which list. The onPlay overloads check three flags, where false means audible, and may queue a
 * sound behind the last one in its list. Each then starts onPlaying, which waits for the clip to
 * end and removes or destroys the source. Awake must run before any caller uses instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using AudioManagerSystem;
using Type = AudioManagerSystem.Type;

/// <summary>
/// Most public methods are thin event handlers that pick a clip by name, tag or collision strength
/// and pass it to one of the onPlay overloads.
/// </summary>
public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the component whose Awake ran last is the one every static caller reaches.
    /// </summary>
    public static AudioManager instance;

    /// <summary>
    /// The looping source used for the menu theme or the crowd loop; stopAudience stops it before
    /// clearing the list.
    /// </summary>
    public AudioSource backgroundMusic;

    /// <summary>
    /// Assigned only to announcer sources, in both onPlay overloads.
    /// </summary>
    public AudioMixerGroup audioMixerGroup;

    /// <summary>
    /// The five played-sound lists are recreated in Start and OnLoad. getAudioList maps a channel
    /// to one of them, and onPlaying removes finished sources from them.
    /// </summary>
    public List<AudioSource> announcerPlayedSoundList;

    public List<AudioSource> menuPlayedSoundList;

    public List<AudioSource> backgroundMusicPlayedSoundList;

    public List<AudioSource> audiencePlayedSoundList;

    public List<AudioSource> gameplayPlayedSoundList;

    /// <summary>
    /// Used as the strength argument by the parameterless collision handlers; it is not set in this
    /// class.
    /// </summary>
    public float AverageSpeedOnColide;

    public int playSoundLimitation = 5;

    /// <summary>
    /// The three flags act as mute switches: a true value blocks the matching channel in onPlay and
    /// in the toggles.
    /// </summary>
    bool announcerSoundStatus;

    bool musicSoundStatus;

    bool soundfxSoundStatus;

    /// <summary>
    /// Checked by each onPlaying after its clip ends; the first coroutine to see it true resets it
    /// and tears down announcer, gameplay and menu sources.
    /// </summary>
    public bool isExitToMenu;

    public event Func<SoundStruct, AudioSource, IEnumerator> PlaySound;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Holds only the most recently started onPlaying coroutine, since each play overwrites it;
    /// StopCorutine can stop no other.
    /// </summary>
    public Coroutine coroutine;

    void Start()
    {
        // Start gives the lists their initial empty state so the Find and Add calls below never
        // meet null.
        announcerPlayedSoundList = new List<AudioSource>();
        menuPlayedSoundList = new List<AudioSource>();
        backgroundMusicPlayedSoundList = new List<AudioSource>();
        gameplayPlayedSoundList = new List<AudioSource>();
        audiencePlayedSoundList = new List<AudioSource>();
    }

    /// <summary>
    /// Resumes the menu theme if a source named BackgroundMusic is tracked, otherwise builds a new
    /// looping one.
    /// </summary>
    public void startAudience()
    {



        // Destroyed Unity objects compare equal to null, so this drops sources whose GameObjects
        // were destroyed.
        backgroundMusicPlayedSoundList.RemoveAll(x => x == null);
        if (backgroundMusicPlayedSoundList.Count == 0)
        {
            // The theme is looked up as ThemeMusic in the Menu list; a missing entry makes
            // soundStruct null and the next line throws.
            SoundStruct soundStruct = soundFinder("BackgroundMusic", AudioManagerSystem.Type.ThemeMusic, Category.Menu);
            GameObject gameObject = new GameObject("BackgroundMusic");
            gameObject.AddComponent<DontDestroyOnLoad>();
            backgroundMusic = gameObject.AddComponent<AudioSource>();
            backgroundMusic.clip = soundStruct.inputClip;
            backgroundMusic.loop = true;
            backgroundMusic.Play();
            backgroundMusicPlayedSoundList.Add(backgroundMusic);
        }
        else
        {
            // Only a source named BackgroundMusic is replayed; if the list holds just the
            // AudienceInStart loop, nothing starts.
            AudioSource audioSource = backgroundMusicPlayedSoundList.Find(x => x.name == "BackgroundMusic");
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }

    }

    /// <summary>
    /// Stops the current backgroundMusic. Then, if a theme or crowd source is tracked, it stops and
    /// destroys every tracked background source and clears the audience list. Any exception is
    /// swallowed.
    /// </summary>
    public void stopAudience()
    {

        try
        {
            backgroundMusicPlayedSoundList.RemoveAll(x => x == null);
            // This local shadows the field, so the field is reached through this. below.
            AudioSource backgroundMusic = backgroundMusicPlayedSoundList.Find(x => x.name == "BackgroundMusic" || x.name == "AudienceInStart");
            if (this.backgroundMusic != null)
                this.backgroundMusic.Stop();

            if (backgroundMusic != null)
            {
                for (int i = 0; i < backgroundMusicPlayedSoundList.Count; i++)
                {
                    backgroundMusicPlayedSoundList[i].Stop();
                    Destroy(backgroundMusicPlayedSoundList[i].gameObject);
                }
                // A new list replaces the old one, so any reference taken earlier through
                // getAudioList still points to the old list.
                backgroundMusicPlayedSoundList = new List<AudioSource>();
                if (backgroundMusic != null)
                    DestroyImmediate(GameObject.Find("BackgroundMusic"));
                audiencePlayedSoundList.Clear();
            }
        }
        catch { }

    }
    /// <summary>
    /// Starts the looping crowd clip as the only tracked background source. Clear drops references
    /// only, so a source that was in the list is not stopped here.
    /// </summary>
    public void playAudience()
    {

        SoundStruct soundStruct = soundFinder("AudienceInStart", AudioManagerSystem.Type.Normal, Category.InGame);
        GameObject gameObject = new GameObject("AudienceInStart");
        AudioSource backgroundMusic = gameObject.AddComponent<AudioSource>();
        backgroundMusicPlayedSoundList.Clear();
        backgroundMusicPlayedSoundList.Add(backgroundMusic);
        this.backgroundMusic = backgroundMusic;
        backgroundMusic.clip = soundStruct.inputClip;
        backgroundMusic.loop = true;
        backgroundMusic.Play();

    }


    /// <summary>
    /// A true value mutes music and stops it, and false restarts it through startAudience.
    /// </summary>
    public void musicToggle(bool inputVal)
    {

        musicSoundStatus = inputVal;

        if (!inputVal)
        {
            startAudience();
        }
        else
        {
            stopAudience();
        }

    }

    /// <summary>
    /// The crowd loop is stopped or started only while SceneActivator reports the soccer field
    /// active; otherwise the flag alone changes.
    /// </summary>
    public void sfxToggle(bool inputVal)
    {

        soundfxSoundStatus = inputVal;

        if (SceneActivator.instance.SoccerField.GetActive() && soundfxSoundStatus)
        {


            AudioManager.instance.stopAudience();
        }
        else if (SceneActivator.instance.SoccerField.GetActive() && !soundfxSoundStatus)
        {

            playAudience();

        }

    }

    /// <summary>
    /// Only stored; onPlay reads it when an announcer sound arrives.
    /// </summary>
    public void announcerToggle(bool inputVal)
    {
        announcerSoundStatus = inputVal;
    }

    IEnumerator checkAllOfCorutine()
    {

        yield return null;

    }
    IEnumerator onPlaying(SoundStruct soundStruct, AudioSource audioSource)
    {

        // Unity's implicit bool on the source skips all cleanup if its GameObject is already gone.
        if (audioSource)
        {

            // The wait ends at once for non-announcer sounds while effects are muted, and lasts
            // until the clip stops while effects are audible or for an announcer sound while
            // effects are muted.
            yield return new WaitWhile(() =>
             {
                 if (soundfxSoundStatus && soundStruct.channel != ChannelOfPlay.AnnouncerSound)
                 {
                     return false;
                 }
                 else if (!soundfxSoundStatus)
                 {
                     return audioSource.isPlaying;
                 }

                 return audioSource.isPlaying;

             });
            // Cleanup errors, such as a source destroyed during the wait, are swallowed so the
            // destroy and exit steps below still run.
            try
            {
                // With effects audible, a non-looping source is destroyed as soon as the wait
                // ends.
                if (!soundfxSoundStatus)
                {
                    if (!soundStruct.Loop)
                        Destroy(audioSource.gameObject);
                }

                // This if has no braces, so the whole else-if chain runs only for non-looping
                // sounds. An audience source leaves its list only while effects are audible, and a
                // non-looping BackgroundMusic source is restarted, not removed.
                if (!soundStruct.Loop)
                    if (soundStruct.channel == ChannelOfPlay.AnnouncerSound)
                    {
                        announcerPlayedSoundList.Remove(audioSource);
                    }
                    else if (soundStruct.channel == ChannelOfPlay.AudienceSound && !soundfxSoundStatus)
                    {
                        audiencePlayedSoundList.Remove(audioSource);
                    }
                    else if (soundStruct.channel == ChannelOfPlay.GamePlaySound)
                    {
                        gameplayPlayedSoundList.Remove(audioSource);
                    }
                    else if (soundStruct.channel == ChannelOfPlay.ItemsSound)
                    {
                        menuPlayedSoundList.Remove(audioSource);
                    }
                    else if (soundStruct.channel == ChannelOfPlay.BackgroundMusic)
                    {
                        audioSource.Play();
                    }
            }
            catch { }

            // Apart from audience and background music sources, every source, looping ones
            // included, is destroyed once its wait ends.
            if (soundStruct.channel != ChannelOfPlay.AudienceSound
                && soundStruct.channel != ChannelOfPlay.BackgroundMusic)
            {
                DestroyObject(audioSource.gameObject);
            }

            // The announcer, gameplay and menu sources are destroyed, but the lists keep their
            // now-null entries until something purges or replaces them.
            if (isExitToMenu)
            {
                isExitToMenu = false;
                instance.StopCorutine();
                instance.StopAllCoroutines();
                if (announcerPlayedSoundList != null)
                    announcerPlayedSoundList.ForEach(x => { DestroyObject(x.gameObject); });
                if (gameplayPlayedSoundList != null)
                    gameplayPlayedSoundList.ForEach(x => { DestroyObject(x.gameObject); });
                if (menuPlayedSoundList != null)
                    menuPlayedSoundList.ForEach(x => { DestroyObject(x.gameObject); });
            }


        }
    }

    /// <summary>
    /// Replaces all five played-sound lists, dropping references without stopping anything, then
    /// loads clip data for the chosen category; type is not read. Only the InGame lists and
    /// announcer entries are null-checked.
    /// </summary>
    public void OnLoad(AudioManagerSystem.Type type, Category category)
    {

        announcerPlayedSoundList = new List<AudioSource>();
        menuPlayedSoundList = new List<AudioSource>();
        backgroundMusicPlayedSoundList = new List<AudioSource>();
        gameplayPlayedSoundList = new List<AudioSource>();
        audiencePlayedSoundList = new List<AudioSource>();
        if (category == AudioManagerSystem.Category.Menu)
        {

            AudioResourcesManger.instance.MenuSoundList.ForEach(x => x.inputClip.LoadAudioData());
        }

        if (category == AudioManagerSystem.Category.InGame)
        {

            if (AudioResourcesManger.instance.InGameSoundList != null)
                AudioResourcesManger.instance.InGameSoundList.ForEach(x =>
                {

                    x.inputClip.LoadAudioData();

                });
            if (AudioResourcesManger.instance.InGameAnnouncerSoundList != null)
                AudioResourcesManger.instance.InGameAnnouncerSoundList.ForEach(x =>
                 {
                     if (x != null)
                         x.inputClip.LoadAudioData();

                 });

        }
        if (category == AudioManagerSystem.Category.Tutorial)
        {

            AudioResourcesManger.instance.TutorialSoundList.ForEach(x =>
            {

                x.inputClip.LoadAudioData();

            });
        }


    }

    /// <summary>
    /// Unloads clip data for the category's clips without touching the played-sound lists or
    /// stopping sources; none of the lists here is null-checked.
    /// </summary>
    public void OnUnLoad(AudioManagerSystem.Type type, Category category)
    {
        if (category == AudioManagerSystem.Category.Menu)
        {

            AudioResourcesManger.instance.MenuSoundList.ForEach(x => { x.inputClip.UnloadAudioData(); });
        }

        if (category == AudioManagerSystem.Category.InGame)
        {

            AudioResourcesManger.instance.InGameSoundList.ForEach(x =>
            {

                x.inputClip.UnloadAudioData();

            });
            AudioResourcesManger.instance.InGameAnnouncerSoundList.ForEach(x =>
            {

                x.inputClip.UnloadAudioData();

            });
        }
        if (category == AudioManagerSystem.Category.Tutorial)
        {

            AudioResourcesManger.instance.TutorialSoundList.ForEach(x =>
            {


                x.inputClip.UnloadAudioData();

            });
        }

    }
    /// <summary>
    /// Returns the tracking list for the sound's channel, or null for a channel not listed, which
    /// the volume overload of onPlay cannot take.
    /// </summary>
    public List<AudioSource> getAudioList(SoundStruct inputSoundStruct)
    {

        if (inputSoundStruct.channel == ChannelOfPlay.AnnouncerSound)
        {

            return announcerPlayedSoundList;

        }
        else if (inputSoundStruct.channel == ChannelOfPlay.BackgroundMusic)
        {

            return backgroundMusicPlayedSoundList;

        }
        else if (inputSoundStruct.channel == ChannelOfPlay.AudienceSound)
        {

            return audiencePlayedSoundList;

        }
        else if (inputSoundStruct.channel == ChannelOfPlay.ItemsSound)
        {

            return menuPlayedSoundList;

        }
        else if (inputSoundStruct.channel == ChannelOfPlay.GamePlaySound)
        {

            return gameplayPlayedSoundList;
        }
        return null;
    }

    /// <summary>
    /// Plays a sound through channel gating, optional queueing and tracking, with delay in seconds.
    /// Any exception, such as a null soundStruct from a failed lookup, is swallowed, so nothing
    /// plays.
    /// </summary>
    public void onPlay(SoundStruct inputSoundStruct, float delay = 0)
    {

        try
        {

            // Since && binds tighter than ||, each term passes when its channel's flag is false.
            // An announcer sound also needs PublicManager to report no tutorial, and tutorial
            // items or gameplay sounds pass only with effects audible.
            if ((inputSoundStruct.channel == ChannelOfPlay.BackgroundMusic && !musicSoundStatus) ||

                (inputSoundStruct.channel == ChannelOfPlay.AudienceSound && !soundfxSoundStatus) ||

                (inputSoundStruct.channel == ChannelOfPlay.ItemsSound && !soundfxSoundStatus) ||

                (inputSoundStruct.channel == ChannelOfPlay.GamePlaySound && !soundfxSoundStatus) ||

                ((inputSoundStruct.channel == ChannelOfPlay.AnnouncerSound && !announcerSoundStatus && !(PublicManager.Instance.IsTutorial)) || (inputSoundStruct.channel == ChannelOfPlay.AudienceSound && !soundfxSoundStatus) ||

                (PublicManager.Instance.IsTutorial && ((inputSoundStruct.channel == ChannelOfPlay.ItemsSound) || (inputSoundStruct.channel == ChannelOfPlay.GamePlaySound))) && !soundfxSoundStatus)
                )
            {

                // The GameObject is named after the sound, which later name lookups such as
                // startAudience rely on.
                GameObject gameObject = new GameObject(inputSoundStruct.name);
                AudioSource soundOnPlaying = gameObject.AddComponent<AudioSource>();
                soundOnPlaying.clip = inputSoundStruct.inputClip;
                // An announcer sound is queued and tracked only if no tracked source has the same
                // clip; a repeat still plays, but it is untracked and unqueued.
                if (inputSoundStruct.channel == ChannelOfPlay.AnnouncerSound && !announcerSoundStatus)
                {
                    if (!announcerPlayedSoundList.Find(x => x.clip == inputSoundStruct.inputClip))
                    {
                        delay = Mathf.Max(delay, checkPlayingStatus(inputSoundStruct, announcerPlayedSoundList, soundOnPlaying));
                        announcerPlayedSoundList.Add(soundOnPlaying);
                    }

                    soundOnPlaying.outputAudioMixerGroup = audioMixerGroup;
                }
                // This chain is separate from the announcer if above; each branch queues against
                // and then appends to its own channel list.
                if (inputSoundStruct.channel == ChannelOfPlay.BackgroundMusic && !musicSoundStatus)
                {
                    delay = Mathf.Max(delay, checkPlayingStatus(inputSoundStruct, backgroundMusicPlayedSoundList, soundOnPlaying));
                    soundOnPlaying.loop = true;
                    backgroundMusicPlayedSoundList.Add(soundOnPlaying);
                }
                else if (inputSoundStruct.channel == ChannelOfPlay.GamePlaySound && !soundfxSoundStatus)
                {
                    // Ball hits and collision reactions are played at 0.6 volume.
                    if (inputSoundStruct.type == Type.BallHit || inputSoundStruct.type == Type.ColidedReaction)
                    {
                        soundOnPlaying.volume = .6f;
                    }
                    delay = Mathf.Max(delay, checkPlayingStatus(inputSoundStruct, gameplayPlayedSoundList, soundOnPlaying));
                    gameplayPlayedSoundList.Add(soundOnPlaying);
                }
                else if (inputSoundStruct.channel == ChannelOfPlay.AudienceSound && !soundfxSoundStatus)
                {
                    delay = Mathf.Max(delay, checkPlayingStatus(inputSoundStruct, audiencePlayedSoundList, soundOnPlaying));
                    audiencePlayedSoundList.Add(soundOnPlaying);
                }
                else if (inputSoundStruct.channel == ChannelOfPlay.ItemsSound && !soundfxSoundStatus)
                {
                    delay = Mathf.Max(delay, checkPlayingStatus(inputSoundStruct, menuPlayedSoundList, soundOnPlaying));
                    menuPlayedSoundList.Add(soundOnPlaying);

                }
                // Every source except background music gets the DontDestroyOnLoad component.
                if (inputSoundStruct.channel != ChannelOfPlay.BackgroundMusic)
                {
                    soundOnPlaying.gameObject.AddComponent<DontDestroyOnLoad>();
                }
                if (inputSoundStruct.Loop) soundOnPlaying.loop = true;
                // PlayDelayed counts seconds from now; the delay is the larger of the caller's
                // value and the queue delay from checkPlayingStatus.
                if (delay == 0)
                    soundOnPlaying.Play();
                else
                    soundOnPlaying.PlayDelayed(delay);

                coroutine = StartCoroutine(onPlaying(inputSoundStruct, soundOnPlaying));

            }


        }
        catch
        {

        }


    }

    public void StopCorutine()
    {
        if (coroutine != null)
            StopCoroutine(instance.coroutine);

    }

    /// <summary>
    /// Looks only at the newest source in the list and returns a delay in seconds; for an empty
    /// list or any other playStatus it returns 0.
    /// </summary>
    public float checkPlayingStatus(SoundStruct inputSoundStruct, List<AudioSource> audioList, AudioSource audioSource)
    {

        float delay = 0;
        if (audioList.Count > 0)
        {
            if (inputSoundStruct.playStatus == PlayStatus.PlayAfterPlayingSound)
            {
                // The full clip length is used, not its remaining time: if the last clip is 3.2 s
                // and half played, the new sound still waits 3.2 s from now.
                delay = audioList[audioList.Count - 1].clip.length;
            }
            if (inputSoundStruct.playStatus == PlayStatus.StopPlayingSoundAndPlay)
            {
                // The stopped source leaves the list but is not destroyed here; its own onPlaying
                // coroutine later ends its wait and cleans it up.
                audioList[audioList.Count - 1].Stop();
                audioList.RemoveAt(audioList.Count - 1);
            }
        }
        return delay;


    }

    /// <summary>
    /// Plays at an explicit volume into a caller-given list, with no queueing, looping or
    /// DontDestroyOnLoad. audioList must be non-null, since Add runs after playback and the
    /// coroutine have started.
    /// </summary>
    public void onPlay(SoundStruct inputSoundStruct, List<AudioSource> audioList, float volumeOfSound, float delay = 0)
    {

        // Here the tutorial test covers the whole first group. In a tutorial, only audience, item
        // and gameplay sounds with effects audible get through.
        if (((inputSoundStruct.channel == ChannelOfPlay.BackgroundMusic && !musicSoundStatus) ||

              (inputSoundStruct.channel == ChannelOfPlay.AudienceSound && !soundfxSoundStatus) ||

              (inputSoundStruct.channel == ChannelOfPlay.ItemsSound && !soundfxSoundStatus) ||

              (inputSoundStruct.channel == ChannelOfPlay.GamePlaySound && !soundfxSoundStatus) ||

              (inputSoundStruct.channel == ChannelOfPlay.AnnouncerSound && !announcerSoundStatus)) && !(PublicManager.Instance.IsTutorial) || (inputSoundStruct.channel == ChannelOfPlay.AudienceSound && !soundfxSoundStatus) ||

              (PublicManager.Instance.IsTutorial && ((inputSoundStruct.channel == ChannelOfPlay.ItemsSound) || (inputSoundStruct.channel == ChannelOfPlay.GamePlaySound))) && !soundfxSoundStatus)

        {

            GameObject gameObject = new GameObject(inputSoundStruct.name);
            AudioSource soundOnPlaying = gameObject.AddComponent<AudioSource>();
            if (inputSoundStruct.channel == ChannelOfPlay.AnnouncerSound && !announcerSoundStatus)
            {
                soundOnPlaying.outputAudioMixerGroup = audioMixerGroup;
            }
            soundOnPlaying.clip = inputSoundStruct.inputClip;
            soundOnPlaying.volume = volumeOfSound;
            if (delay == 0)
                soundOnPlaying.Play();
            else
                soundOnPlaying.PlayScheduled(delay);

            coroutine = StartCoroutine(onPlaying(inputSoundStruct, soundOnPlaying));

            audioList.Add(soundOnPlaying);
        }

    }

    /// <summary>
    /// These wrappers look up a Normal clip by name. An unknown name gives null, which onPlay's
    /// catch swallows, so nothing plays.
    /// </summary>
    public void onFormationSelectionSound()
    {
        onPlay(soundFinder("FormationSelection", Type.Normal, Category.Menu));
    }

    public void onTeamSelectionSound()
    {
        onPlay(soundFinder("TeamSelection", Type.Normal, Category.Menu));
    }

    public void onBackButtonSound()
    {
        onPlay(soundFinder("BackButton", Type.Normal, Category.Menu));
    }

    public void onTapSwitchSound()
    {
        onPlay(soundFinder("TapSwitch", Type.Normal, Category.Menu));
    }

    public void onPageInSound()
    {
        onPlay(soundFinder("PageIn", Type.Normal, Category.Menu));
    }

    public void onPageOutSound()
    {
        onPlay(soundFinder("PageOut", Type.Normal, Category.Menu));
    }

    public void onTouchSound()
    {
        onPlay(soundFinder("Touch", Type.Normal, Category.Menu));
    }

    public void onDisconnectWaitingSound()
    {
        onPlay(soundFinder("DisconnectWaiting", Type.Normal, Category.InGame));
    }
    /// <summary>
    /// Finds the first gameplay source playing the DisconnectWaiting clip and hands it to onStop,
    /// which stops it; a null result is tolerated there.
    /// </summary>
    public void onStopDisconnectWaitingSound()
    {


        onStop(gameplayPlayedSoundList.Find(x => x.clip ==
        soundFinder("DisconnectWaiting", Type.Normal, Category.InGame).inputClip), menuPlayedSoundList);

    }

    public void onSetttingTouchSound()
    {
        onPlay(soundFinder("SetttingTouch", Type.Normal, Category.Menu));
    }

    public void onFundChangePlaySound()
    {
        onPlay(soundFinder("FundChange", Type.Normal, Category.Menu));
    }

    /// <summary>
    /// Stops the first menu source playing the FundChange clip, if any; lookup failures are
    /// swallowed.
    /// </summary>
    public void onFundChangeStopSound()
    {
        try
        {
            SoundStruct fundChangeSoundStruct = soundFinder("FundChange", Type.Normal, Category.Menu);
            if (fundChangeSoundStruct != null)
            {
                AudioSource audioSourceOfFundChange = menuPlayedSoundList.Find(x => x.clip == fundChangeSoundStruct.inputClip);
                if (audioSourceOfFundChange != null)
                    onStop(audioSourceOfFundChange, menuPlayedSoundList);
            }

        }
        catch (Exception) { }
    }
    public void onSkillPointChangeSound()
    {
        onPlay(soundFinder("SkillChange", Type.Normal, Category.Menu));
    }

    public void onPurchasedSound()
    {
        onPlay(soundFinder("Purchase", Type.Normal, Category.Menu));
    }

    /// <summary>
    /// SoundStruct is a reference type, since it is compared with and assigned null here. Setting
    /// Loop changes the shared resource entry, so later plays of this sound loop too.
    /// </summary>
    public void onMatchMakeSound()
    {
        SoundStruct toPlayInLoop = soundFinder("MatchMakingSearch", Type.Normal, Category.Menu);
        toPlayInLoop.Loop = true;
        onPlay(toPlayInLoop);
    }
    public void onMatchMakeFindedOponentSound()
    {
        onPlay(soundFinder("MatchMakeFindOponentSearch", Type.Normal, Category.Menu));
    }
    public void onPurchaseErrorSound()
    {
        onPlay(soundFinder("PurchaseErrorSound", Type.Normal, Category.Menu));
    }

    public void onNoButtonSound()
    {
        onPlay(soundFinder("NoButtonSound", Type.Normal, Category.Menu));
    }

    public void onYesButtonSound()
    {
        onPlay(soundFinder("YesButtonSound", Type.Normal, Category.Menu));
    }
    public void teamUpgradeSound()
    {
        onPlay(soundFinder("UpgradeTeam", Type.Normal, Category.Menu));
    }
    public void levelUpgradeSound()
    {
        onPlay(soundFinder("LevelUP", Type.Normal, Category.Menu));
    }

    public void onPopUpSournd()
    {
        onPlay(soundFinder("PopUpSournd", Type.Normal, Category.Menu));
    }

    /// <summary>
    /// Stopping the looping source ends its onPlaying wait, after which that coroutine destroys the
    /// source.
    /// </summary>
    public void onStopMatchMakeSound()
    {
        try
        {
            onStop(menuPlayedSoundList.Find(x => x.clip == soundFinder("MatchMakingSearch", Type.Normal, Category.Menu).inputClip), menuPlayedSoundList);

        }
        catch { }

    }
    public void onStopNearEndSound()
    {
        onStop(gameplayPlayedSoundList.Find(x => x.clip ==
        soundFinder("NearEndTurn", Type.Normal, Category.InGame).inputClip), menuPlayedSoundList);
    }
    /// <summary>
    /// Removes the source from the given list, then stops it if it still exists; a null source does
    /// nothing.
    /// </summary>
    public void onStop(AudioSource inputAudioSourceSound, List<AudioSource> audioList)
    {
        audioList.Remove(inputAudioSourceSound);
        if (inputAudioSourceSound)
            inputAudioSourceSound.Stop();
    }

    /// <summary>
    /// The whistle and a random ScoringGoal announcer line both go through onPlay, so the announcer
    /// may be queued behind earlier announcer sounds.
    /// </summary>
    public void OnGoalShooterSound()
    {

        SoundStruct soundStruct = soundFinder("GoalWhistling", Type.Normal, Category.InGame);
        onPlay(soundStruct);
        soundStruct = selectRandomSoundOfAnnouence(Announcer.ScoringGoal, AudioResourcesManger.instance.InGameAnnouncerSoundList);
        onPlay(soundStruct);

    }

    public void OnGoalLoserSound()
    {

        SoundStruct soundStruct = soundFinder("GoalWhistling", Type.Normal, Category.InGame);
        onPlay(soundStruct);
        soundStruct = selectRandomSoundOfAnnouence(Announcer.LosingGoal, AudioResourcesManger.instance.InGameAnnouncerSoundList);
        onPlay(soundStruct);
    }

    public void OnGoldenGoalStartedSound()
    {

        // The Announcer-tag overload searches only the announcer list; its category argument is
        // not read.
        onPlay(soundFinder("ExtraTime", Announcer.Normal, Category.InGame));

    }
    public void OnDissconnectSound()
    {

        onPlay(selectRandomSoundOfAnnouence(Announcer.LeaveGame, AudioResourcesManger.instance.InGameAnnouncerSoundList));

    }
    public void OnTimeNearEndSound()
    {
        onPlay(soundFinder("NearEndTurn", Type.Normal, Category.InGame));

    }

    public void OnChangeTurnSound()
    {
        onPlay(soundFinder("TurnChange", Type.Normal, Category.InGame));
    }
    public void OnPuckCollideToGoalPostsSound()
    {
        OnPuckCollideToGoalPostsSound(AverageSpeedOnColide);
    }

    /// <summary>
    /// In a tournament the miss line needs isFirstShoot false; otherwise it needs NetworkManager's
    /// FoulState false. The post collision sound plays either way.
    /// </summary>
    public void OnBallCollideToOwnGoalPostsSound()
    {
        if ((!PlayersController.Instance.isFirstShoot && (PublicManager.Instance.matchType == MatchType.Tournament)) || ((!NetworkManager.Instance.FoulState) && (PublicManager.Instance.matchType != MatchType.Tournament)))
        {

            onPlay(soundFinder("MissGoal2", Announcer.MissGoal, Category.InGame));
        }
        OnBallCollideToGoalPostsSound(AverageSpeedOnColide);
    }

    public void OnBallCollideToGoalPostsSound()
    {
        if ((!PlayersController.Instance.isFirstShoot && (PublicManager.Instance.matchType == MatchType.Tournament)) || ((!NetworkManager.Instance.FoulState) && (PublicManager.Instance.matchType != MatchType.Tournament)))
        {

            onPlay(selectRandomSoundOfAnnouence(Announcer.MissGoal, AudioResourcesManger.instance.InGameAnnouncerSoundList));
        }
        OnBallCollideToGoalPostsSound(AverageSpeedOnColide);
    }

    public void OnTimePassedSound()
    {
        onPlay(selectRandomSoundOfAnnouence(Announcer.LosingTurn, AudioResourcesManger.instance.InGameAnnouncerSoundList));
    }

    /// <summary>
    /// powerOfBall is passed as the source volume to the list-taking onPlay overload.
    /// </summary>
    public void OnBallCollideToGoalPostsSound(float powerOfBall)
    {

        SoundStruct nutHitToWall = soundFinder("BallHitToGoalPost", Type.ColidedReaction, Category.InGame);

        onPlay(nutHitToWall, getAudioList(nutHitToWall), powerOfBall);

    }
    public void OnPuckCollideToGoalPostsSound(float powerOfBall)
    {

        SoundStruct nutHitToWall = soundFinder("NutHitToGoalPost", Type.ColidedReaction, Category.InGame);

        onPlay(nutHitToWall, getAudioList(nutHitToWall), powerOfBall);

    }

    /// <summary>
    /// The scoring announcement plays only in tournament matches; the crowd and whistle always go
    /// through onPlay.
    /// </summary>
    public void OnGoalSound()
    {
        onPlay(soundFinder("AudienceAfterGoal", Type.Normal, Category.InGame));
        onPlay(soundFinder("GoalWhistling", Type.Normal, Category.InGame));
        if (PublicManager.Instance.matchType == MatchType.Tournament)
        {
            onPlay(selectRandomSoundOfAnnouence(Announcer.ScoringGoal, AudioResourcesManger.instance.InGameAnnouncerSoundList));
        }
    }

    public void OnFoulSound()
    {
        onPlay(selectRandomSoundOfAnnouence(Announcer.Foul, AudioResourcesManger.instance.InGameAnnouncerSoundList));
    }

    /// <summary>
    /// Runs only once the tutorial is done, and unsubscribes itself from OnStoppedEvent so the
    /// start sequence runs once per subscription.
    /// </summary>
    public void OnStartGameSound()
    {
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
        {
            PlayersController.Instance.OnStoppedEvent -= instance.OnStartGameSound;
            float delay = 0;
            SoundStruct soundStruct = null;
            if (!soundfxSoundStatus)
            {

                soundStruct = soundFinder("AudienceInStart", Type.Normal, Category.InGame);
                GameObject gameObject = new GameObject("AudienceInStart");
                AudioSource backgroundMusic = gameObject.AddComponent<AudioSource>();
                backgroundMusicPlayedSoundList.Clear();
                backgroundMusicPlayedSoundList.Add(backgroundMusic);
                this.backgroundMusic = backgroundMusic;
                backgroundMusic.clip = soundStruct.inputClip;
                backgroundMusic.loop = true;
                backgroundMusic.Play();

                soundStruct = soundFinder("StartWhistling", Type.Normal, Category.InGame);
                // Delays stack: with a 2 s whistle and a 3 s announcer line, the whistle starts at
                // 2 s and the announcer at 5 s, unless queueing gives a larger delay.
                delay += soundStruct.inputClip.length;
                onPlay(soundStruct, delay);
            }

            if (!announcerSoundStatus)
            {

                soundStruct = selectRandomSoundOfAnnouence(Announcer.StartGame, AudioResourcesManger.instance.InGameAnnouncerSoundList);
                delay += soundStruct.inputClip.length;
                onPlay(soundStruct, delay);
            }

        }

    }
    /// <summary>
    /// Clapping starts at once, and two whistles follow. With a 4 s clap and a 1 s whistle, the
    /// whistles are due at 5 s and 6 s, or later if queueing gives a larger delay.
    /// </summary>
    public void OnWinerSound()
    {

        SoundStruct soundOfClapping = soundFinder("ClappingForWinningGame", Type.Normal, Category.InGame);
        float intervall = soundOfClapping.inputClip.length;
        onPlay(soundOfClapping);

        SoundStruct soundOfWhistling = soundFinder("FinishWhistle", Type.Normal, Category.InGame);
        intervall += soundOfWhistling.inputClip.length;
        onPlay(soundOfWhistling, intervall);
        intervall += soundOfWhistling.inputClip.length;
        onPlay(soundOfWhistling, intervall);

    }
    public void OnWinerAnnoencerSound()
    {
        SoundStruct soundStruct = selectRandomSoundOfAnnouence(Announcer.MatchWin, AudioResourcesManger.instance.InGameAnnouncerSoundList);
        onPlay(soundStruct);
    }

    public void OnErosionAnnoencerSound()
    {
        SoundStruct soundStruct = selectRandomSoundOfAnnouence(Announcer.TimeWasting, AudioResourcesManger.instance.InGameAnnouncerSoundList);
        onPlay(soundStruct);
    }

    /// <summary>
    /// Same timing as OnWinerSound, with the losing clap clip.
    /// </summary>
    public void OnLoserSound()
    {

        SoundStruct soundOfClapping = soundFinder("ClappingForLossingGame", Type.Normal, Category.InGame);
        float intervall = soundOfClapping.inputClip.length;
        onPlay(soundOfClapping);

        SoundStruct soundOfWhistling = soundFinder("FinishWhistle", Type.Normal, Category.InGame);
        intervall += soundOfWhistling.inputClip.length;
        onPlay(soundOfWhistling, intervall);
        intervall += soundOfWhistling.inputClip.length;
        onPlay(soundOfWhistling, intervall);

    }

    public void OnLoserAnnoencerSound()
    {
        SoundStruct soundStruct = selectRandomSoundOfAnnouence(Announcer.MatchLose, AudioResourcesManger.instance.InGameAnnouncerSoundList);
        onPlay(soundStruct);
    }

    public void OnBallCollideSound()
    {

        OnHitBallToNutSound(AverageSpeedOnColide);

    }

    public void OnBallCollideWallSound()
    {

        OnHitBallToNutSound(AverageSpeedOnColide);

    }

    /// <summary>
    /// Picks a hit clip by strength: up to 33.33 soft, up to 66.66 normal, up to 110 hard, and
    /// above 110 nothing. For example, 50 selects BallHitToNut.
    /// </summary>
    public void OnHitBallToWallSound(float powerOfBall)
    {

        if (powerOfBall <= 33.33)
        {

            onPlay(soundFinder("BallHitSoftToNut", Type.BallHit, Category.InGame));

        }
        else if (powerOfBall <= 66.66)
        {

            onPlay(soundFinder("BallHitToNut", Type.BallHit, Category.InGame));


        }
        else if (powerOfBall <= 110)
        {

            onPlay(soundFinder("BallHitHardToNut", Type.BallHit, Category.InGame));

        }

    }

    /// <summary>
    /// Same thresholds and clips as OnHitBallToWallSound; both collision handlers above route here.
    /// </summary>
    public void OnHitBallToNutSound(float powerOfBall)
    {

        if (powerOfBall <= 33.33)
        {

            onPlay(soundFinder("BallHitSoftToNut", Type.BallHit, Category.InGame));

        }
        else if (powerOfBall <= 66.66)
        {

            onPlay(soundFinder("BallHitToNut", Type.BallHit, Category.InGame));

        }
        else if (powerOfBall <= 110)
        {

            onPlay(soundFinder("BallHitHardToNut", Type.BallHit, Category.InGame));

        }

    }

    public void OnPuckCollideSound()
    {
        OnHitNutToNutSound(AverageSpeedOnColide);

    }
    /// <summary>
    /// The second argument binds to onPlay's delay parameter, so powerOfBall becomes a start delay
    /// in seconds: 0 plays at once, 2.5 starts 2.5 s later.
    /// </summary>
    public void OnHitNutToNutSound(float powerOfBall)
    {

        onPlay(soundFinder("NutHitToNut", Type.ColidedReaction, Category.InGame), powerOfBall);

    }


    public void OnPuckCollideWallEvent()
    {
        OnHitNutToWallSound(AverageSpeedOnColide);

    }


    /// <summary>
    /// As with the nut-to-nut hit, powerOfBall is taken as a delay, not a volume.
    /// </summary>
    public void OnHitNutToWallSound(float powerOfBall)
    {

        onPlay(soundFinder("NutHitToWall", Type.ColidedReaction, Category.InGame), powerOfBall);

    }

    /// <summary>
    /// Filters the category's list by type, then takes the first entry with the name. The Announcer
    /// type, or any category besides InGame and Menu, returns null.
    /// </summary>
    public SoundStruct soundFinder(string soundName, AudioManagerSystem.Type type, Category category)
    {
        SoundStruct soundStruct = null;
        if (category == Category.InGame && type != AudioManagerSystem.Type.Announcer)
        {
            soundStruct = AudioResourcesManger.instance.InGameSoundList.FindAll(x => x.type == type).Find(x => x.name == soundName);
        }
        if (category == Category.Menu && type != AudioManagerSystem.Type.Announcer)
        {
            soundStruct = AudioResourcesManger.instance.MenuSoundList.FindAll(x => x.type == type).Find(x => x.name == soundName);
        }
        return soundStruct;

    }

    public SoundStruct soundFinder(string soundName, Announcer announcerTag, Category category)
    {
        SoundStruct soundStruct = null;

        soundStruct = AudioResourcesManger.instance.InGameAnnouncerSoundList.FindAll(x => x.announcerTag == announcerTag).Find(x => x.name == soundName);
        return soundStruct;

    }

    /// <summary>
    /// Picks a random entry with the tag. Range's upper bound is exclusive, so the index is
    /// 0..count-1, and when no entry matches the modulo by zero throws.
    /// </summary>
    public SoundStruct selectRandomSoundOfAnnouence(Announcer AnnouncerTag, List<SoundStruct> announcerSoundList)
    {

        List<SoundStruct> listOfAnnouncer = new List<SoundStruct>(announcerSoundList.Where(x => x.announcerTag == AnnouncerTag));
        return listOfAnnouncer[UnityEngine.Random.Range(0, 100000) % listOfAnnouncer.Count];


    }


}
