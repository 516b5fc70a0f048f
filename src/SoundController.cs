/*
 * Keeps a single persistent sound player across scene loads. The first instance becomes the static
 * instance and survives loading, while later copies destroy themselves. Other scripts call its
 * play methods, which all share one effects AudioSource. A changeSetup event copies App's music
 * and sound values into the two sources' volumes.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{

	public static SoundController instance = null; //Allows other scripts to call functions from SoundManager.
	public AudioSource efxSource;                   //Drag a reference to the audio source which will play the sound effects.
	public AudioSource bgmSource;                    //Drag a reference to the audio source which will play the music.

	public AudioClip touchSource;
	public AudioClip touchBoxSource;
	public AudioClip openBoxSource;
	public AudioClip eatSource;
	public AudioClip fishSource;

	public float low_pitch = .95f;	//The lowest a sound effect will be randomly pitched.
	public float high_pitch = 1.05f;		//The highest a sound effect will be randomly pitched.

	void Awake()
	{
		//Check if there is already an instance of SoundManager
		if (instance == null)
			//if not, set it to this.
			instance = this;
		//If instance already exists:
		else if (instance != null)
		{
			//Destroy this, this enforces our singleton pattern so there can only be one instance of SoundManager.
			Destroy(gameObject);
			//The one kept already listens for setup changes.
			return;
		}

		//Set SoundManager to DontDestroyOnLoad so that it won't be destroyed when reloading our scene.
		DontDestroyOnLoad(gameObject);

		EventManager.StartListening("changeSetup", changeSetup);
	}

	private void changeSetup(){
		// Until changeSetup fires, both sources keep whatever volume they started with.
		bgmSource.volume = App.getInstance.music_value;
		efxSource.volume = App.getInstance.sound_value;
	}

	/// <summary>
	/// Because every play method reuses efxSource, starting a clip stops one still playing rather
	/// than layering them.
	/// </summary>
	public void play(AudioClip clip){
		efxSource.clip = clip;        //Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.Play();
	} 

	public void playTouch()
	{
		efxSource.clip = touchSource;        //Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.Play();
	}  
	/// <summary>
	/// Quest boxes call playTouchBox when clicked and playOpenBox when a quest completes.
	/// </summary>
	public void playTouchBox()
	{
		efxSource.clip = touchBoxSource;        //Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.Play();
	}  
	public void playOpenBox()
	{
		efxSource.clip = openBoxSource;        //Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.Play();
	}   
	public void playEat()
	{
		efxSource.clip = eatSource;        //Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.Play();
	}    
	public void playFish()
	{
		efxSource.clip = fishSource;        //Set the clip of our efxSource audio source to the clip passed in as a parameter.
		efxSource.Play();
	}    
}
