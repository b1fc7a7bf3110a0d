/*
 * Fills a result summary (wave, best wave, tokens used) and builds one HacMocNhaiThanhVien row
 * under this object for each participant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HacMocNhaiHistory : MonoBehaviour
{
    public UILabel waveLbl;

    public UILabel bestWaveLbl;

    public UILabel hacMocLenhLbl;

    public UnityEngine.Object HacMocNhaiThanhVienPrefab;

    public void Set(int wave, int bestWave, int hacMocLenhUsed, List<ThanhVienHacMocNhai> danhSachThamDu)
    {
        waveLbl.text = wave.ToString();
        bestWaveLbl.text = bestWave.ToString();
        hacMocLenhLbl.text = hacMocLenhUsed.ToString();
        // Rows are placed in a column: the first at y = -200, each next one 50 lower, so row i = 2
        // sits at -300.
        Vector3 vector = new Vector3(0f, -200f, 0f);
        Vector3 vector2 = new Vector3(0f, -50f, 0f);
        for (int i = 0; i < danhSachThamDu.Count; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(HacMocNhaiThanhVienPrefab) as GameObject;
            gameObject.transform.parent = base.transform;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = vector + vector2 * (float)i;
            HacMocNhaiThanhVien component = gameObject.GetComponent<HacMocNhaiThanhVien>();
            // A prefab without HacMocNhaiThanhVien still gets placed, but its labels stay
            // unfilled.
            if (component != null)
            {
                component.Set(danhSachThamDu[i].Name, danhSachThamDu[i].Level, danhSachThamDu[i].HacMocLenhUsed);
            }
        }
    }
}
