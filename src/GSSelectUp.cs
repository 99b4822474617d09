using UnityEngine;

public partial class GSSelectUp : GSSelect
{
}
