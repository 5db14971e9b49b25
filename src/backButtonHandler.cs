/*
 * Watches the Escape key each frame, which Unity also reports for the Android back button.
 * Depending on its flag, it tells the GameStates controller to either pause or unpause.
 */
using UnityEngine;

 public class backButtonHandler : MonoBehaviour
 {
     public bool pauseOnClickBackButton;
     public GameStates controller;

     // Use this for initialization
     void Start()
     {

     }

     // Update is called once per frame
     void Update()
     {
         if (Input.GetKeyDown(KeyCode.Escape))
         {
             // Each instance works in only one direction, so pausing and resuming need separately
             // configured handlers.
             if (pauseOnClickBackButton)
                 controller.pause();
             else
                 controller.unPause();
         }
     }
 }    
