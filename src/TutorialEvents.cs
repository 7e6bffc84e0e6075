/*
 * Static relay passing a tutorial step number to show or hide subscribers; with none attached,
 * calls do nothing.
 */
using System;

    public static class TutorialEvents
    {
        public static Action<int> OnShowStep;
        public static Action<int> OnHideStep;
        
        public static void ShowStep(int step)
        {
			if(OnShowStep != null)
				OnShowStep(step);
        }
        
        public static void HideStep(int step)
        {
			if(OnHideStep != null)
				OnHideStep(step);
        }
    }
