/*
 * Declares an empty component class with no fields or methods, so attaching it to an object adds
 * no behaviour.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour {
}
