using UnityEngine;

/// <summary>
/// Le narrateur : chaque événement du jeu met en file la réplique du même nom (AudioManager la
/// joue après un Silence) et affiche son sous-titre.
/// </summary>
public class TheVoice : MonoBehaviour
{
    // Set in the scene: TextDisplayer hides its own object at Start, so a search would miss it.
    public TextDisplayer subtitles;

    private AudioManager audioManager;

    void Awake()
    {
        // Found here and not in Start, because Inventory.Start already speaks.
        audioManager = FindObjectOfType<AudioManager>();
    }

    void Say(string line, string subtitle)
    {
        audioManager.Play(line);
        subtitles.toDisplay(subtitle);
    }

    public void InitInventory() { Say("InitInventory", "Où suis-je ? Il faut sortir d'ici."); }
    public void GrabbedObject(string name) { Say("GrabbedObject", "J'ai pris : " + name + "."); }
    public void UsedObject(string name) { Say("UsedObject", "J'ai utilisé : " + name + "."); }
    public void MissingObject(string name) { Say("MissingObject", "Il me manque : " + name + "."); }
    public void Opening(string name) { Say("Opening", "C'est ouvert : " + name + "."); }
    public void UsedBook() { Say("UsedBook", "Un vieux livre... rien d'utile."); }
    public void FlippedShape(string name) { Say("FlippedShape", "J'ai retourné " + name + "."); }
    public void StepOnBroken() { Say("StepOnBroken", "Le plancher craque sous mes pieds."); }
    public void OpenLocker() { Say("OpenLocker", "Le casier s'est ouvert."); }

    public void ActivatingCode(string box) { Say("ActivatingCode", "Un cadenas à code sur " + box + "."); }
    public void TimeOnCode(string box, double time) { Say("TimeOnCode", "Le code de " + box + " est caché quelque part dans la pièce."); }
    public void FinishedCode(string box) { Say("FinishedCode", "Le code était bon : " + box + " s'ouvre."); }

    public void ActivatingPush() { Say("ActivatingPush", "Des blocs coulissants... il faut libérer le passage."); }
    public void TimeOnPush(double time) { Say("TimeOnPush", "Il faut pousser les autres blocs pour faire glisser la pièce jusqu'au bord."); }
    public void FinishedPush() { Say("FinishedPush", "Le passage est libre !"); }

    public void ActivatingLabyrinth() { Say("ActivatingLabyrinth", "Les flèches font glisser le palet."); }
    public void TimeOnLabyrinth(double time) { Say("TimeOnLabyrinth", "Il faut passer sur toutes les cases vertes."); }
    public void ActivatingTrigger(int count) { Say("ActivatingTrigger", "Case verte " + count + " allumée."); }
    public void FinishedLabyrinth() { Say("FinishedLabyrinth", "Le labyrinthe est résolu !"); }

    public void IncompleteLadder() { Say("IncompleteLadder", "Il manque des barreaux à cette échelle."); }
    public void CompletedLadder() { Say("CompletedLadder", "L'échelle est réparée."); }
    public void UsedLadder(string way) { Say("UsedLadder", "Je prends l'échelle : " + way + "."); }
    public void TriedLadder() { Say("TriedLadder", "La trappe est fermée."); }

    public void Portal() { Say("Portal", "Un portail... je me laisse emporter."); }
}
