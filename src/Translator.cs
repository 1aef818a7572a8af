/*
 * Drives DOTween animations of a transform from string commands: sideways moves by step, a jump in
 * place and a punch rotation around z, each with an optional sound. The clicked flag blocks new
 * commands until CompleteMove clears it on tween completion or Stop pauses the tween. Stop records
 * the running command so that pressing the same sideways command again resumes the paused tween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Translator : MonoBehaviour {
    private bool clicked;
    private string cur_tween, stopped_tween;
    Tween tw;
    public Transform trans;

    // MOVE
    public float step;
    public float speed;
    
    // JUMP
    public float jump_time = 0.5f;
    public float jump_power = 0.5f;
    public int jump_count = 1;
    
    // BOUANCY
    public float bouancy_strenght;
    public float bouancy_time;
    public int bouancy_vibrato;
    public float bouancy_elastic;
    
    // SOUND
    public AudioSource a_src;
    
    // INSIDE
    static Dictionary<string, int> v;
    

    // METHODS
    public void ActionStart(string type_, AudioClip a_snd) {
        if (!clicked) switch (type_) {
            case "Left": 
                clicked = true;
                // Resumes only when the paused tween came from this same command; otherwise the
                // old tween is killed so it stops moving the transform.
                if (!string.IsNullOrEmpty(stopped_tween) && stopped_tween == type_) tw.Play();
                else {
                    tw.Kill();
                    cur_tween = type_;
                    // The target is taken from the current position, so a step after a pause
                    // starts wherever the transform stopped.
                    tw = trans.DOMoveX(trans.position.x + step, speed).OnComplete(CompleteMove);
                    PlaySound(a_snd);
                }
                break;
            case "Right": 
                clicked = true;
                if (!string.IsNullOrEmpty(stopped_tween) && stopped_tween == type_) tw.Play();
                else {
                    tw.Kill();
                    cur_tween = type_;
                    tw = trans.DOMoveX(trans.position.x - step, speed).OnComplete(CompleteMove);
                    PlaySound(a_snd);
                }
                break;
            case "Jump": 
                clicked = true;
                cur_tween = type_;
                // Targets the current position, so the transform lands where it took off.
                tw = trans.DOJump(trans.position, jump_power, jump_count, jump_time).OnComplete(CompleteMove).SetEase(Ease.Flash);
                PlaySound(a_snd);
                break;
            case "Boyancy": 
                cur_tween = type_;
                clicked = true;
                tw = trans.DOPunchRotation(new Vector3(0, 0, bouancy_strenght), bouancy_time, bouancy_vibrato, bouancy_elastic).OnComplete(CompleteMove);
                PlaySound(a_snd);
                break;
        }
        else if (type_ == "Stop" && tw.IsPlaying()) {
            clicked = false;
            stopped_tween = cur_tween;
            tw.Pause();
        }
    }
    
    public void PlaySound(AudioClip a_snd) {
        // Stopping first cuts off any earlier clip; a null clip leaves the source silent.
        a_src.Stop();
        if (a_snd != null) {
            a_src.clip = a_snd;
            a_src.Play();
        }
    }
    public void CompleteMove() {
        clicked = false;
        // A completed move is no longer paused, so the next press starts a new step.
        stopped_tween = null;
    }
}
