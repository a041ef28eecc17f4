namespace MainCtrl
{
    class OntimeEventCreator
    {
        public UploadApplicationLogsEvent CreateUploadApplicationLogsEvent()
        {
            UploadApplicationLogsEvent uploadLogsEvent = new UploadApplicationLogsEvent();
            return uploadLogsEvent;
        }
    }
}
