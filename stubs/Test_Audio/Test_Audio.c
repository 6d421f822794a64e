/*
 * Stand-in for Test_Audio.dll, the camera maker's native audio library that plays a file and sets
 * the output volume (Models.AudioPlayer and VideoPlayer.SetVolume call it). The device library is
 * not part of the project, so this holds only the two functions the code imports: Play takes the
 * file and returns, SetVolume keeps the volume. The build places it beside the program as
 * libTest_Audio.so, where Mono loads it for "Test_Audio.dll".
 */
static int volume;

void Play(const char *fileName)
{
    (void)fileName;
}

void SetVolume(int value)
{
    volume = value;
}
