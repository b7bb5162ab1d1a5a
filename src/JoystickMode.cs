/*
 * Names the axes a joystick may report: all, horizontal only, or vertical only.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum JoystickMode { AllAxis, Horizontal, Vertical }
