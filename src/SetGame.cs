/*
 * A settings panel for music and sound on/off. Start points the panel's buttons at this object,
 * reads the closed flags from GlobalRef and shows a check sprite for each enabled option. The
 * toggles change only local flags and sprites until CloseSetGame applies them through SetVolume.
 * OnSetClose hides the panel without writing anything back.
 */
using UnityEngine;  
  
public class SetGame : MonoBehaviour {  
    bool          m_isSound     = true;  
    bool          m_isMusic     = true;
    public GameObject m_musicYesPic;
    public GameObject m_soundYesPic;
    // Use this for initialization  
    void Start() {  
        // Clicks on these buttons send their messages to this object.
        transform.FindChild("btn_ok").GetComponent<UIButtonMessage>().target = gameObject;  
        transform.FindChild("set_body/set_music/spr_contain").GetComponent<UIButtonMessage>().target = gameObject;  
        transform.FindChild("set_body/set_sound/spr_contain").GetComponent<UIButtonMessage>().target = gameObject;  
        transform.FindChild("btn_close").GetComponent<UIButtonMessage>().target = gameObject;  
        // GlobalRef stores "closed" flags, so they are inverted into "on" flags here.
        m_isMusic = !GlobalRef.MusicClose;
        m_isSound = !GlobalRef.SoundClose;
        //音效和音乐的Sprite对象
        m_musicYesPic = transform.FindChild("set_body/set_music/spr_yes").gameObject;
        m_musicYesPic.SetActive(m_isMusic); 
        m_soundYesPic = transform.FindChild("set_body/set_sound/spr_yes").gameObject;
        m_soundYesPic.SetActive(m_isSound); 
                  
    }  
      
    void SetMusic()  
    {  
        m_isMusic = !m_isMusic;
        m_musicYesPic.SetActive(m_isMusic);   
    }  
      
    void SetSound()  
    {  
        m_isSound = !m_isSound;  
        m_soundYesPic.SetActive(m_isSound);   
    }  
      
	void SetVolume()  
	{  
        // Volume is all or nothing: 1 when the option is on, 0 when it is off.
        if (m_isSound)  
		   OnSliderSound(1);  
	    else  
		   OnSliderSound(0);  
             
		if (m_isMusic)  
		    OnSliderMusic(1);  
		else  
		    OnSliderMusic(0);
        // The closed flags are saved only after both volumes have been applied.
        GlobalRef.MusicClose = !m_isMusic;
        GlobalRef.SoundClose = !m_isSound;
	}  
	private void OnSliderMusic(float val)  
	{  
        GlobalRef.MusicVolume = val;
        GlobalRef.s_gr.SetThemeMelodyVolume();
	}  
	private void OnSliderSound(float val)  
	{  
        NGUITools.soundVolume = val;   
        GlobalRef.s_gr.SetSandglassVolume(val);
	}  
      
    void CloseSetGame(GameObject obj_)  
    {  
        // Applies the toggled settings before hiding the panel.
        SetVolume();  
        gameObject.SetActive(false);  
    }  
  
    void OnSetClose()  
    {  
        // Unlike CloseSetGame, this leaves GlobalRef and the volumes unchanged.
        gameObject.SetActive(false);  
    }  
}  
