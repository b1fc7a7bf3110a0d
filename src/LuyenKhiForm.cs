/*
 * A BaseForm subclass whose empty Start and Update add no behaviour.
 */
using UnityEngine;

public class LuyenKhiForm : BaseForm {

    void Start()
    {
    }

    void Update()
    {

    }
}
