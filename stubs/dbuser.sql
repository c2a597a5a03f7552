-- The console's own database user, as named in stubs/ServerConfig.ini.
CREATE USER IF NOT EXISTS 'usbconsole'@'127.0.0.1' IDENTIFIED BY 'usbconsole';
GRANT ALL PRIVILEGES ON dc_usb_control.* TO 'usbconsole'@'127.0.0.1';
