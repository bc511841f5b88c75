namespace ValdaLor
{
    using System;
    using System.Linq;
    using System.IO.IsolatedStorage;
    using System.Xml.Serialization;
    using System.IO;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;


    /// <summary>
    /// Class Will handle all the Sound Managing Stuff
    /// 3 categories of sounds will be handled....
    /// 1) Game Play Sounds
    /// 2) Effect Sounds
    /// 3) Music Sounds ( Cut Scens /Widget Sounds,Interface etc)
    /// </summary>
    public class Sound : Component
    {
        #region Variables Declaration Section

        private AudioEngine audioEngine;
        private SoundBank soundBank;
        private WaveBank waveBank;
        public Song mBackgroundMusic = null;
        /// <summary>
        /// Cue responsible for playing the sounds
        /// </summary>
        public Cue cue = null;

        /// <summary>
        /// Emitter for all the sounds
        /// </summary>
        public AudioEmitter emitter;

        /// <summary>
        /// Listener
        /// </summary>
        public AudioListener listener;

        /// <summary>
        /// Category of sounds 
        /// </summary>
        private AudioCategory musicCategory;

        #region XML persistance memebrs

        /// <summary>
        /// Name of the file from where all the audio content comes
        /// </summary>
        private string localXAPFile;

        /// <summary>
        /// Contains the name of the default BG Sound 
        /// </summary>
        private string localBackGroundSound;


        /// <summary>
        /// Specifies whter the sound is to be applied in 3D
        /// </summary>
        private bool isApply3D = true;

        /// <summary>
        /// Specifies whether the sounds are to be played singly or...... 
        /// player can request for another play and it will be played
        /// without disturbing the frontal tranquility
        /// </summary>
        private bool playSimultaniously = false;

        /// <summary>
        /// Specifies whether the BG Music is going to play in loop
        /// </summary>
        private bool playBackgroundInLoop = true;

        /// <summary>
        /// Max Distacne, the emitter can cover. Anything beyond this will be muted
        /// </summary>
        private float maxEmitterDistance = 150;

        /// <summary>
        /// Contains the Sound name. Will be provided by the calling object
        /// </summary>
        private string soundName;
   
        #endregion

        #endregion

        #region Properties Declaration Section

        /// <summary>
        /// Whether the sound is to  be made 3D or NOT
        /// </summary>
        public bool Apply3DSound
        {
            get { return isApply3D; }
            set { isApply3D = value; }
        }

        /// <summary>
        /// Whether the sounds are to be played singly or...... 
        /// player can request for another play and it will be played
        /// without disturbing the frontal tranquility
        /// </summary>
        public bool PlaySimultaniously
        {
            get { return playSimultaniously; }
            set { playSimultaniously = value; }
        }

        /// <summary>
        /// Specifies whether the BG Music is going to play in loop
        /// </summary>
        public bool PlayBackgroundInLoop
        {
            get { return playBackgroundInLoop; }
            set { playBackgroundInLoop = value;
            MediaPlayer.IsRepeating = value;
            }
        }

        /// <summary>
        /// Set the Background Sound. Also specify to Play in Loop or Not
        /// </summary>
        public string BackGroundSound
        {
            get { return this.localBackGroundSound; }
            set { localBackGroundSound = value;
            mBackgroundMusic = Engine.Content.Load<Song>("Content/"+localBackGroundSound);
            }
        }
      
        /// <summary>
        /// Volume of the sound category, kept between 0 and 2
        /// </summary>
        public float Volume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                musicVolume = MathHelper.Clamp(musicVolume, 0f, 2f);
                musicCategory.SetVolume(musicVolume);
            }
        }
        
        /// <summary>
        /// Sound Level of the Radio (Music)
        /// </summary>
        float musicVolume = 0.8f;

        /// <summary>
        /// The Name by which the sound is available in Sound Bank
        /// </summary>
        public string SoundName
        {
            get { return soundName; }
            set { soundName = value; }
        }

        /// <summary>
        /// Whether the sounds are ON or OFF
        /// </summary>
        public SoundStatus SoundState = SoundStatus.On;
        #endregion

        /// <summary>
        /// Initialize the Sound Class with the AUDIO XGS File.
        /// In case of no screen passed i.e. no visual manifestation
        /// </summary>
        /// <param name="XAPFile"></param>
        public Sound(string XAPFile)
        {
            localXAPFile = XAPFile;
            Initialize();
        }

        /// <summary>
        /// This constructor will create the AudioEngine, SouondBank Instance, Wave Bank, 3D emitter, Listnener etc etc
        /// </summary>
        /// <param name="XAPFile">The AUDIO XGS File containing all the conents related to audio</param>
        /// <param name="parent">If its a visible Gameplay compnent, pass screen as its parent else pass null</param>
        public Sound(string XAPFile, GameScreen parent)
            : base(parent)
        {
            localXAPFile = XAPFile;
            Initialize();
            MediaPlayer.ActiveSongChanged += new EventHandler<EventArgs>(MediaPlayer_ActiveSongChanged);
        }

        void MediaPlayer_ActiveSongChanged(object sender, EventArgs e)
        {
            
        }
        
        /// <summary>
        /// Initialize all the Sound Components
        /// </summary>
        public void Initialize()
        {
            if (audioEngine == null)
                audioEngine = new AudioEngine(@"Content\Audio\" + localXAPFile + ".xgs");

            if (waveBank == null)
                waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");

            if (soundBank == null)
                soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");

            // Create Emitters and Listners
            emitter = new AudioEmitter();
            listener = new AudioListener();

            // To get a particular category of Sounds.
            musicCategory = audioEngine.GetCategory("Default");

            // Specify Position for Directional Sound
            emitter.Position = Vector3.Backward;
            listener.Position = Vector3.Zero;

            // Set the default Volume
            musicCategory.SetVolume(musicVolume);
        }

        /// <summary>
        /// Plays the Effect Sound
        /// </summary>
        public void PlaySound()
        {
            if (SoundState == SoundStatus.On)
            {
                if (cue != null && !playSimultaniously)
                {
                    cue.Dispose();
                }

                cue = soundBank.GetCue(soundName);

                if (isApply3D)
                {
                    // Apply 3D Effect to it using EMmitter and Listner.
                    cue.Apply3D(listener, emitter);
                }
                cue.Play(); // Play
            }
        }

        /// <summary>
        /// Pause the Sound Cue
        /// </summary>
        public void PauseSound()
        {
            if (cue!=null && cue.IsPlaying)
            {
            cue.Pause();
            }
        }

        /// <summary>
        /// Resume the paused song
        /// </summary>
        public void ResumeSound()
        {
            if (cue != null && cue.IsPaused)
            {
                cue.Resume();
            }
        }

        /// <summary>
        /// Plays the background music
        /// </summary>
        /// <param name="theMusic">Music type enum</param>
        public void Play(Music theMusic)
        {
            if (SoundState == SoundStatus.On)
            {
                switch (theMusic)
                {
                    case Music.Background:

                        MediaPlayer.IsRepeating = playBackgroundInLoop;
                        MediaPlayer.Play(mBackgroundMusic);
                        break;
                }
            }
        }

        /// <summary>
        /// Checks for the Music and Pauses it
        /// </summary>
        /// <param name="theMusic"></param>
        public void Pause(Music theMusic)
        {
            switch(theMusic)
            {
                case Music.Background:
                    MediaPlayer.Pause();
                    break;
            }
        }

        public void Resume(Music theMusic)
        {
            switch (theMusic)
            {
                case Music.Background:
                    MediaPlayer.Resume();
                    break;
            }
        }

        /// <summary>
        /// Assign the GameObject Parents
        /// </summary>
        /// <param name="parents"></param>
        public void AssignParents(params GameScreen[] parents)
        {
            int numParents = parents.Length;

            for (int i = 0; i < numParents; i++)
            {
                if (!parents[i].components.Contains(this))
                {
                    parents[i].components.Add(this);
                }
            }
        }

        /// <summary>
        /// Can be used  to change sound fro some weird and awkward reasons ;-P
        /// </summary>
        /// <param name="soundName"></param>
        public void ChangeSoundTo(string soundName)
        {
            this.soundName = soundName;
            PlaySound();
        }
        /// <summary>
        /// Stops the Background Music
        /// </summary>
        public void StopBackground()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Stops the Effect Sound if any.
        /// Has no effect on Background Music.
        /// </summary>
        public void StopSound()
        {
            if (cue != null)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
        }

        #region Component Update. Will Update only If the SoundState is On
        /// <summary>
        /// Sound component Update
        /// </summary>
        public override void Update()
        {
            if (SoundState == SoundStatus.On)
            {
                if (isApply3D && cue!=null)
                {
                    // Apply on Every Frame
                    cue.Apply3D(listener, emitter);
                }
                audioEngine.Update();
                base.Update();
            }
        }

        #endregion

        #region Dispoasable Interface Impl

        ///<summary>
        /// Clean up the component
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    audioEngine.Dispose();
                    soundBank.Dispose();
                    waveBank.Dispose();
                    if (mBackgroundMusic != null)
                        mBackgroundMusic.Dispose();
                    if (cue != null)
                        cue.Dispose();
                    emitter = null;
                    listener = null;
                    MediaPlayer.ActiveSongChanged -= MediaPlayer_ActiveSongChanged;
                }
            }
        }
        #endregion
    }
}
