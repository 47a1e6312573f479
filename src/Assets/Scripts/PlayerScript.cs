/*
 * Controls the player: step-by-step movement on the grid, blocked by walls; a coffee table that
 * appears from time to time and speeds up movement; and carrying messages that score points and
 * raise the boss level. Update takes no input while Movimenta is running or the coffee animation
 * plays. Move picks an axis, and ChecaDirecao writes the target cell into direcao and tests it
 * with a raycast. Movimenta then slides to that cell and records it in posAtual.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
	public Text scoreTexto;
	public GameObject painelGameOver;
	public GameObject[] mesasCafe;
	public float step = 0.5f; // distancia que o personagem anda por vez

    Animator anim;
	BossScript bossScript;
	/// <summary>
	/// Last grid cell reached. Targets are computed from this cell and not from the transform, so
	/// every step ends on the grid.
	/// </summary>
	Vector3 posAtual;
	Vector3 direcao;

    bool movendo;
	bool naMesaCafe;
	bool bebendoCafe;
	bool bebeuCafe;
	/// <summary>
	/// Axis locks: after a horizontal step only a vertical one may follow, and the reverse. When
	/// neither branch applies, both flags are reset to true. Holding both axes therefore alternates
	/// direction, and holding one axis puts a reset call between steps.
	/// </summary>
	bool tocandoVertical;
	bool tocandoHorizontal;
	bool segurandoMensagem;

	int score;

	float tempoEntreCafe = 22f;
	float coolDown;

	void Awake()
	{
		anim = GetComponent<Animator>();

		bossScript = GameObject.FindGameObjectWithTag("Boss").GetComponent<BossScript>();
		
		posAtual = transform.position;
	}

	void Start()
	{
		SetaScore();

		OcultaCafe();

		coolDown = Time.time + tempoEntreCafe;
	}

	void SetaScore()
	{
		scoreTexto.text = "SCORE: " + score.ToString();
	}

	void OcultaCafe()
	{
		for (int i = 0; i < mesasCafe.Length; i++)
		{
			mesasCafe[i].SetActive(false);
		}
	}

    void Update()
    {
		if (!movendo && !bebendoCafe)
		{
			Move();
		
			if (!bebeuCafe)
				if (naMesaCafe && Input.GetKeyDown(KeyCode.E))
					StartCoroutine("BebeCafe");
				
		}

		// A random table is shown for 15 of every 22 seconds.
		if (Time.time >= coolDown)
		{
			OcultaCafe();
			ApareceCafe();
			coolDown += tempoEntreCafe;
		}
    }

	void ApareceCafe()
	{
		mesasCafe[Random.Range(0, mesasCafe.Length)].SetActive(true);
		Invoke("OcultaCafe", 15f);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Cafe")
		{
			naMesaCafe = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Cafe")
		{
			naMesaCafe = false;
		}
	}

	public void Morre()
	{
		painelGameOver.SetActive(true);
		Time.timeScale = 0;
	}

	void Move()
	{
		// Both flags start false, so the first call goes to the last branch, which only unlocks
		// the axes.
		if (Input.GetAxis("Horizontal") != 0 && tocandoVertical)
		{
			tocandoVertical = false;
			tocandoHorizontal = true;

			float axis = Input.GetAxis("Horizontal");

			if (axis > 0)
			{
				// Facing right is a 180-degree turn about Y. Blend 1 selects the side walk, 0
				// walking up and 0.5 walking down.
				transform.eulerAngles = new Vector3(0, 180, 0);
				anim.SetFloat("Blend", 1);
				if (ChecaDirecao("direita"))
					StartCoroutine("Movimenta", direcao);
				else
				{
					anim.SetBool("Anda", false);
					return;
				}
			}	
			else
			{
				transform.eulerAngles = new Vector3(0, 0, 0);
				anim.SetFloat("Blend", 1);
				if (ChecaDirecao("esquerda"))
					StartCoroutine("Movimenta", direcao);
				else
				{
					anim.SetBool("Anda", false);
					return;
				}
			}
			anim.SetBool("Anda", true);
		}
		else if (Input.GetAxis("Vertical") != 0 && tocandoHorizontal)
		{
			tocandoVertical = true;
			tocandoHorizontal = false;

			float axis = Input.GetAxis("Vertical");

			if (axis > 0)
			{
				anim.SetFloat("Blend", 0);
				if (ChecaDirecao("cima"))
				{
					StartCoroutine("Movimenta", direcao);
					anim.SetBool("Anda", true);
				}
				else
				{
					anim.SetBool("Anda", false);
					return; // evitar animação de andar quando existe obstaculo
				}	
			}
			else
			{
				anim.SetFloat("Blend", 0.5f);
				if (ChecaDirecao("baixo"))
				{
					StartCoroutine("Movimenta", direcao);
					anim.SetBool("Anda", true);
				}
				else
				{
					anim.SetBool("Anda", false);
					return;
				}
			}	
		}
		else
		{
			anim.SetBool("Anda", false);
			tocandoHorizontal = true;
			tocandoVertical = true;
		}
	}

	public bool ChecaDirecao(string dir)
	{
		// An unknown direction leaves the target on the current cell. The result goes into
		// direcao, which Move passes to Movimenta as soon as this returns.
		direcao = posAtual;

		switch(dir)
		{
			case "cima":
			direcao = new Vector3(posAtual.x, posAtual.y + step, posAtual.z);
			break;

			case "direita":
			direcao = new Vector3(posAtual.x + step, posAtual.y, posAtual.z);
			break;

			case "baixo":
			direcao = new Vector3(posAtual.x, posAtual.y - step, posAtual.z);
			break;

			case "esquerda":
			direcao = new Vector3(posAtual.x - step, posAtual.y, posAtual.z);
			break;
		}

		Vector3 origin = transform.position;
		Vector3 directionRay = (direcao - transform.position).normalized;
		float distance = step;
		Debug.DrawRay(origin, directionRay * distance, Color.yellow);
		RaycastHit2D hit;

		// Only the first collider on the ray is checked, and only the Parede tag blocks the step.
		if (hit = Physics2D.Raycast(origin, directionRay, distance))
		{
			Debug.Log($"Raycast colidiu com: {hit.collider.name}");
			if (hit.collider.tag == "Parede")
			{
				Debug.Log("Raycast colidiu com parede.");
				return false;
			}
		}

		return true;
	}

    IEnumerator Movimenta(Vector3 des)
    {
        movendo = true;
        Debug.Log(des);

		float tempX = 0;
		float tempY = 0;

		float t = 0.0f;
		float dur = 0.4f;

		// Coffee halves the step time from 0.3 s to 0.15 s. The initial 0.4 is always overwritten.
		if (bebeuCafe)
			dur = 0.15f;
		else
			dur = 0.3f;

		float posX = transform.position.x;
		float posY = transform.position.y;

		// Mathf.Lerp clamps t at 1, so the position lands exactly on des and the loop ends.
		while (transform.position.x != des.x || transform.position.y != des.y)
        {
			if (t < 1.0f)
				t += Time.deltaTime / dur;

			tempX = Mathf.Lerp(posX, des.x, t);
			tempY = Mathf.Lerp(posY, des.y, t);

			transform.position = new Vector3(tempX, tempY, transform.position.z);
            
			yield return null;
        }

		posAtual = des;
        movendo = false;
    }

	IEnumerator BebeCafe()
	{
		bebendoCafe = true;
		transform.eulerAngles = new Vector3(0, 0, 0);
		anim.SetFloat("Blend", 0.5f);
		anim.SetTrigger("Cafe");
		// Control is locked for 2.5 s, then faster movement lasts 8 s.
		bossScript.FicaBrabo();

		yield return new WaitForSeconds(2.5f);

		bebendoCafe = false;
		bebeuCafe = true;
		OcultaCafe();

		yield return new WaitForSeconds(8f);
		AcabaEfeitoCafe();
	}

	void AcabaEfeitoCafe()
	{
		bebeuCafe = false;
	}

	public void ColetaMensagem()
	{
		segurandoMensagem = true;
	}

	public void EntregaMensagem()
	{
		segurandoMensagem = false;
		score += 15;

		// At 15 points per delivery, level 2 comes on the 7th delivery (105) and level 3 on the
		// 15th (225). A delivery raises at most one level.
		if (bossScript.ConsultaNivel() == 1 && score >= 105)
		{
			bossScript.AumentaNivel();
		}
		else if (bossScript.ConsultaNivel() == 2 && score >= 225)
		{
			bossScript.AumentaNivel();
		}
		
		SetaScore();
	}

	public bool PossuiMensagem()
	{
		return segurandoMensagem;
	}
}
