using UnityEngine;

public class SendMailForm : MonoBehaviour
{
    public void MailForm()
    {
    }
}
