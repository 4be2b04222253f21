using UnityEngine;

/// <summary>Called when an IceCreamButton is pressed, with the button's color.</summary>
public delegate void OnPressedDelegate(Color buttonColor);

/// <summary>Called every frame while an IceCreamButton is held.</summary>
public delegate void WhilePressedDelegate();

/// <summary>Called when an IceCreamButton is released.</summary>
public delegate void OnUpDelegate();
