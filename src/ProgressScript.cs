/*
 * Keeps backImage active exactly while this object is enabled, showing it on enable and hiding it
 * on disable.
 */
using UnityEngine;

public class ProgressScript: MonoBehaviour
{

    #region Public Variables

    public GameObject backImage;

    #endregion

    #region Monobehavior Methods

    void Start()
    {
    }

	void Update()
    {
	}

    void OnEnable()
    {
        backImage.SetActive(true);
    }
    void OnDisable()
    {
        backImage.SetActive(false);
    }

    #endregion

}
