/*
 * Runs the boss. On a timer it fires the cannon and, a second later, spawns a shadow at a random
 * cell from the GridGenScript on the same object, passing the current level. Other scripts raise
 * the level through AumentaNivel, which shortens the firing interval and turns on the extra ducts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossScript : MonoBehaviour
{
	public GameObject balao;
	public GameObject canhao;
	public GameObject sombra;
	public GameObject dutoVerde;
	public GameObject dutoAzul;

	Animator anim;
	Animator canhaoAnim;
	GridGenScript grid;
	/// <summary>
	/// Absolute game time of the next shot. It is advanced by the interval instead of being reset
	/// from the current time, so shots stay on a fixed schedule.
	/// </summary>
	float coolDown;
	float tempoDisparo = 4f;
	int nivel = 1;
	
	void Awake()
	{
		anim = GetComponent<Animator>();

		balao.SetActive(false);
		canhaoAnim = canhao.GetComponent<Animator>();
		grid = GetComponent<GridGenScript>();
		
		dutoAzul.SetActive(false);
		dutoVerde.SetActive(false);
	}

	void Start()
	{
		coolDown = Time.time + tempoDisparo;
	}

	void FixedUpdate()
	{
		if (Time.time >= coolDown)
		{
			StartCoroutine("Atira");
			// The new interval applies from the following shot. Levels above 3 keep the last value
			// set.
			switch (nivel)
			{
				case 1:
					tempoDisparo = 4;
				break;

				case 2:
					tempoDisparo = 3;
				break;

				case 3:
					tempoDisparo = 2;
				break;
			}

			coolDown += tempoDisparo;
		}
	}

	void SolicitaTarefa()
	{
		balao.SetActive(true);
	}

	public void FicaBrabo()
	{
		balao.SetActive(false);
		anim.SetTrigger("Brabo"); // animação
	}

	public int ConsultaNivel()
	{
		return nivel;
	}

	public void AumentaNivel()
	{
		nivel++;
		switch (nivel)
		{
			case 2:
			dutoVerde.SetActive(true);
			break;

			case 3:
			dutoAzul.SetActive(true);
			break;
		}
	}

	IEnumerator Atira()
	{
		canhaoAnim.SetTrigger("Atira"); // animação do canhao

		yield return new WaitForSeconds(1);

		GameObject obj = Instantiate(sombra, grid.DefinePosicao(), Quaternion.identity);
		obj.GetComponent<SombraScript>().Inicia(nivel);
	}
}
