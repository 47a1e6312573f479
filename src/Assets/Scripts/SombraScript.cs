/*
 * A shadow marking where a falling object will land. Inicia chooses between a table and a message
 * by level, spawns the object 16 units above, and starts FadeIn. FadeIn fades the shadow in while
 * it lowers the object, then destroys the shadow and starts the object that landed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SombraScript : MonoBehaviour
{
	public GameObject[] objsVoadores;

	SpriteRenderer spt;
	GameObject objEmQueda;
	GridGenScript grid;
	bool dropouMesa;
	float probMesa = 0.15f;

	void Awake()
	{
		spt = GetComponent<SpriteRenderer>();

		grid = GameObject.FindGameObjectWithTag("Boss").GetComponent<GridGenScript>();
	}

	public void Inicia(int nivel)
	{
		switch (nivel)
		{
			case 1:
			probMesa = 0.2f;
			break;

			case 2:
			probMesa = 0.4f;
			break;

			case 3:
			probMesa = 0.6f;
			break;
		}

		// Level sets the table chance. For example, at level 2 a roll of 0.3 is within 0.4, so a
		// table drops and its cell leaves the grid.
		if (Random.value <= probMesa)
		{
			objEmQueda = Instantiate(objsVoadores[3], new Vector3(transform.position.x, transform.position.y + 16, 0), Quaternion.identity);
			grid.RemovePos(transform.position);
			dropouMesa = true;
		}
		else
		{
			// Integer Random.Range excludes its maximum, so level 1 uses message 0, level 2
			// messages 0 to 1 and level 3 messages 0 to 2.
			switch(nivel)
			{
				case 1:
				objEmQueda = Instantiate(objsVoadores[0], new Vector3(transform.position.x, transform.position.y + 16, 0), Quaternion.identity);
				break;

				case 2:
				objEmQueda = Instantiate(objsVoadores[Random.Range(0, 2)], new Vector3(transform.position.x, transform.position.y + 16, 0), Quaternion.identity);
				break;

				case 3:
				objEmQueda = Instantiate(objsVoadores[Random.Range(0, 3)], new Vector3(transform.position.x, transform.position.y + 16, 0), Quaternion.identity);
				break;
			}
		}

		StartCoroutine("FadeIn", nivel);
	}

	IEnumerator FadeIn(int nv)
	{
		spt.color = Color.clear;

		float tempA = 0;
		float tempY = 0;
		float posYObjVoador = objEmQueda.transform.position.y;

		float t = 0.0f;
		float dur = 0;

		switch (nv)
		{
			case 1:
			dur = 3;
			break;

			case 2:
			dur = 2.5f;
			break;

			case 3:
			dur = 1.5f;
			break;
		}

		// Both animations share t, so the object reaches the shadow just as alpha reaches 1, after
		// 3, 2.5 or 1.5 s depending on level.
		while (spt.color.a < 1)
		{
			if (t < 1.0f)
                	t += Time.deltaTime / dur;

			tempA = Mathf.Lerp(0, 1, t);

			spt.color = new Color(1, 1, 1, tempA);

			tempY = Mathf.Lerp(posYObjVoador, transform.position.y, t);
			
			objEmQueda.transform.position = new Vector3(objEmQueda.transform.position.x, tempY, 0);

            yield return null;
		}

		// Destroy takes effect at the end of the frame, so the lines below still run.
		Destroy(gameObject);

		if (!dropouMesa)
			objEmQueda.GetComponent<MensagemScript>().Inicia();
		else
			objEmQueda.GetComponent<MesaScript>().Inicia();
	}


}
