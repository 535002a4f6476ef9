/*
 * The water game's start screen; WenkPack hides its "wenkBtn" child once the week pack is bought.
 */
using UnityEngine;

public class StartView : MonoBehaviour
{
}
