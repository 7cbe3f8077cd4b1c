namespace AcctObj
{
}
