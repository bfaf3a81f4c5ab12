/*
 * Declares UnityEvent types that carry a Color or three float values.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

   [Serializable]
	public class ColorChangedEvent : UnityEvent<Color>
	{ 
   }
     
   public class HSVChangedEvent: UnityEvent<float,float,float> {};
