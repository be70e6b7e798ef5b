/*
 * Turns a prefab holding every character model into a single character. It keeps the chosen child,
 * destroys the parent holding the rest, then adds an Animator that starts a randomly picked state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurrentPlayer : MonoBehaviour {

    public Transform charactersParent;
    public int currentPlayer;
    public RuntimeAnimatorController controller;
    public Avatar avatar;
    Animator currAnimator;
    void Start() {

    }

    void Update() {

    }
    /// <summary>
    /// The chosen child is reparented before charactersParent is destroyed, so it survives. The
    /// Animator is added after a short wait, by which time the deferred Destroy has run. The
    /// integer Random.Range excludes 7, so the played state is one named "1" to "6".
    /// </summary>
    public IEnumerator ActivateCharacter(int characterIndex) {
        currentPlayer = characterIndex;
        charactersParent.GetChild(currentPlayer).gameObject.SetActive(true);
        charactersParent.GetChild(currentPlayer).SetParent(this.transform);
        Destroy(charactersParent.gameObject);
        yield return new WaitForSeconds(0.01f);
        currAnimator = this.gameObject.AddComponent<Animator>();

        currAnimator.runtimeAnimatorController = controller;
        currAnimator.avatar = avatar;
        currAnimator.Play(Random.Range(1, 7).ToString());
    }
}
