/*
 * Unity component with no behaviour; its onError handler ignores its argument.
 */
using UnityEngine;

public class PF_AlviRo : MonoBehaviour
{
	public PF_AlviRo()
	{
	}

	private void onError(string arg)
	{
	}
}
