// Does the Unity engine's part for the game: builds the scene "Jogo", runs its frames and turns typed keys into input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
	/// <summary>
	/// Set again by MontaJogo on every build, so after a reload they refer to the new objects.
	/// </summary>
	static PlayerScript jogador;
	static BossScript chefe;
	static GUIScript gui;

	public static void Main()
	{
		Inicia();
		Console.WriteLine(Estado());
		string linha;
		while ((linha = Console.ReadLine()) != null)
			Console.WriteLine(Executa(linha));
	}

	public static void Inicia()
	{
		// LoadScene clears all objects, calls this builder and awakens what it made; the frame
		// after it gives each script its Start.
		SceneManager.builders["Jogo"] = MontaJogo;
		SceneManager.LoadScene("Jogo");
		Engine.Frame();
	}

	// w a s d: segura a direção 0.1 s; e: aperta E por um frame; N: roda N segundos; r: o botão do painel de game over
	public static string Executa(string linha)
	{
		foreach (string comando in linha.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			// Parsed with the invariant culture, so "0.5" is half a second in any locale;
			// Engine.Run makes it round(seconds × frame rate) frames.
			if (float.TryParse(comando, NumberStyles.Float, CultureInfo.InvariantCulture, out float segundos))
				Engine.Run(segundos);
			else if (comando == "r" && jogador.painelGameOver.activeSelf)
			{
				gui.Carrega("Jogo");
				Engine.Frame();
			}
			else
				foreach (char tecla in comando.Where(t => "wsdae".Contains(t)))
					Aperta(tecla, 0.4f);
		}
		return Estado();
	}

	public static void Aperta(char tecla, float total)
	{
		// w, s, d and a get indices 0 to 3: even pushes +1, odd −1, and below 2 uses Vertical, so
		// w is up, s down, d right and a left; e gets −1 and is held for one frame.
		int i = "wsda".IndexOf(tecla);
		float segura = i < 0 ? 1f / Application.targetFrameRate : 0.1f;
		if (i < 0)
			Input.keysDown.Add(KeyCode.E);
		else
			Input.axes[i < 2 ? "Vertical" : "Horizontal"] = i % 2 == 0 ? 1 : -1;
		// At 60 frames a second, a move with total 0.4 is held for 6 frames and released for 18; e
		// is held for 1 and released for 23.
		Engine.Run(segura);
		Input.axes.Clear();
		Input.keysDown.Clear();
		Engine.Run(total - segura);
	}

	static string Estado()
	{
		string linha = $"{jogador.scoreTexto.text} | nivel {chefe.ConsultaNivel()} | Player {jogador.transform.position}";
		// Instantiate appends "(Clone)" to copies, so this lists each spawned object.
		foreach (GameObject g in Engine.scene.Where(g => g.name.EndsWith("(Clone)")))
			linha += $" | {g.name} {g.transform.position}";
		foreach (GameObject m in jogador.mesasCafe.Where(m => m.activeSelf))
			linha += $" | cafe {m.transform.position}";
		return jogador.painelGameOver.activeSelf ? linha + " | GAME OVER" : linha;
	}

	static GameObject Novo(string nome, float x = 0, float y = 0, Transform pai = null, string tag = "Untagged", bool colisor = false)
	{
		GameObject g = new GameObject(nome) { tag = tag };
		// The next line overwrites the position SetParent kept, so x and y are relative to pai, or
		// world values when there is none.
		g.transform.SetParent(pai);
		g.transform.localPosition = new Vector3(x, y, 0);
		if (colisor)
			g.AddComponent<Collider2D>();
		return g;
	}

	// sala de 7 x 7 celas de 0.5 entre paredes; a fila de cima tem os dutos e as mesas de café, as outras são a grade
	static void MontaJogo()
	{
		gui = Novo("GUI").AddComponent<GUIScript>();
		// Eight values of i on four sides give a ring of 32 walls from -2 to 2, with no corner
		// repeated, around interior cells from -1.5 to 1.5.
		for (float i = -2; i < 2; i += 0.5f)
			foreach (Vector3 p in new[] { new Vector3(i, -2, 0), new Vector3(2, i, 0), new Vector3(-i, 2, 0), new Vector3(-2, -i, 0) })
				Novo("Parede", p.x, p.y, null, "Parede", true);

		Transform prefabs = Novo("Prefabs").transform;
		// Templates under this inactive parent are never awoken and never collide; Instantiate
		// puts their copies at the root, where they are active.
		prefabs.gameObject.SetActive(false);
		string[] cores = { "MensagemVermelha", "MensagemVerde", "MensagemAzul" };
		GameObject[] voadores = new GameObject[4];
		GameObject[] dutos = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			voadores[i] = Novo(cores[i], 0, 0, prefabs, cores[i], true);
			voadores[i].AddComponent<MensagemScript>();
			// Substring(8) drops "Mensagem", giving DutoVermelha, DutoVerde and DutoAzul at x 0,
			// 0.5 and 1 on the top row.
			dutos[i] = Novo("Duto" + cores[i].Substring(8), 0.5f * i, 1.5f, null, "Untagged", true);
			dutos[i].AddComponent<DutoScript>().tipoMensagem = cores[i];
		}
		voadores[3] = Novo("Mesa", 0, 0, prefabs, "Untagged", true);
		voadores[3].AddComponent<MesaScript>();
		GameObject sombra = Novo("Sombra", 0, 0, prefabs);
		sombra.AddComponent<SpriteRenderer>();
		sombra.AddComponent<SombraScript>().objsVoadores = voadores;

		GameObject boss = Novo("Boss", 0, 3, null, "Boss");
		boss.AddComponent<Animator>();
		GridGenScript grade = boss.AddComponent<GridGenScript>();
		grade.qtdX = 7;
		grade.qtdY = 6;
		grade.inicioX = grade.inicioY = -1.5f;
		chefe = boss.AddComponent<BossScript>();
		chefe.balao = Novo("Balao", 0.5f, 3.5f);
		chefe.canhao = Novo("Canhao", -0.5f, 3);
		chefe.canhao.AddComponent<Animator>();
		chefe.sombra = sombra;
		chefe.dutoVerde = dutos[1];
		chefe.dutoAzul = dutos[2];

		GameObject player = Novo("Player", 0, 0, null, "Player", true);
		player.AddComponent<Animator>();
		Novo("Mao", 0, 0, player.transform);
		jogador = player.AddComponent<PlayerScript>();
		jogador.scoreTexto = Novo("Score").AddComponent<Text>();
		jogador.painelGameOver = Novo("PainelGameOver");
		jogador.painelGameOver.SetActive(false);
		// The two tables stand in the top corners, beside the ducts.
		jogador.mesasCafe = new[] { Novo("MesaCafe", -1.5f, 1.5f, null, "Cafe", true), Novo("MesaCafe", 1.5f, 1.5f, null, "Cafe", true) };
	}
}
