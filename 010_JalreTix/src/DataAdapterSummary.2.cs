namespace JalreTix
{
}
