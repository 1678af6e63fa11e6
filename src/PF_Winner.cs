/*
 * Unity component with no fields or behaviour of its own.
 */
using UnityEngine;

public class PF_Winner : MonoBehaviour
{
	public PF_Winner()
	{
	}
}
